using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.Events;
using UnityEngine.UI;
/// <summary>
/// Persistent singleton that wraps the Facebook SDK for login, profile loading, link sharing and
/// screenshot upload. Each operation keeps one set of callbacks, and a new call replaces the
/// previous call's callbacks.
/// </summary>
public class FacebookManager : MonoBehaviour
{
    private static FacebookManager instance;

    //Used to share our link
    [SerializeField]
    private string shareCaption;
    [SerializeField]
    private string shareDescription;
    [SerializeField]
    private string shareLink;
    [SerializeField]
    private string shareImageLink;


    /// Unity Events
    UnityEvent onLoginSuccessEvent;
    UnityEvent onLoginFailEvent;
    UnityEvent onLoadUserProfileSuccess;
    UnityEvent onLoadUserProfileFail;
    UnityEvent onShareLinkSuccess;
    UnityEvent onShareLinkFail;
    UnityEvent onShareLinkCancel;
    UnityEvent onScreenShotUploadSuccess;
    UnityEvent onScreenShotUploadFail;
    private bool isProcessingScreenShot;
    private FBLogInType currentLoginType;
    private string fbID;
    private string firstName;
    private string lastName;
    private string middleName;

    /// <summary>
    /// Lazily finds a scene instance, or creates a bare GameObject with this component if none
    /// exists. A created one has empty share fields, so ShareLink will return without sharing.
    /// </summary>
    public static FacebookManager Instance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType<FacebookManager>();
            }

            if (instance == null)
            {
                GameObject managerObject = new GameObject();
                managerObject.name = "FacebookManager";
                instance = managerObject.AddComponent<FacebookManager>();
            }

            return instance;
        }
       
    }

    //Getter and Setter
    public string GetFBID
    {
        get { return fbID; }
    }

    public string GetFirstName
    {
        get { return firstName; }
    }

    public string GetLastName
    {
        get { return lastName; }
    }

    public string GetMiddleName
    {
        get { return middleName; }
    }

    public bool isInitialized 
    {
        get
        {
            return FB.IsInitialized;
        }
    }

    public bool isLoggedIn 
    {
        get
        {
            return FB.IsLoggedIn;
        }
    }

    void Awake()
    {

        // A duplicate is destroyed, but the rest of Awake still runs on it this frame, including
        // another Initialize call. Initialize skips FB.Init once the SDK is initialized.
        if ( instance == null )
        {
            instance = this;
        }
        else if ( instance != this )
        {
            // Destroy the gameObject, this is redundant
            Destroy( gameObject );
        }

        DontDestroyOnLoad( gameObject );

        //Creates our events
        onLoginSuccessEvent = new UnityEvent();
        onLoginFailEvent = new UnityEvent();
        onLoadUserProfileSuccess = new UnityEvent();
        onLoadUserProfileFail = new UnityEvent();
        onShareLinkSuccess = new UnityEvent();
        onShareLinkFail = new UnityEvent();
        onShareLinkCancel = new UnityEvent();
        onScreenShotUploadSuccess = new UnityEvent();
        onScreenShotUploadFail = new UnityEvent();

        //Initalize the Facebook manager upon creation
        Initialize();
    }

    /// <summary>
    /// Initalize the facebook object.
    /// </summary>
    /// <param name="onInitialize"></param>
    void Initialize(UnityAction onInitialize = null)
    {
        if (!FB.IsInitialized)
        {
            // OnHideUnity pauses the game while the SDK overlay hides Unity and resumes it
            // afterwards.
            FB.Init(() => OnInitialize(onInitialize), OnHideUnity);
        }
        else if (onInitialize != null)
        {
            onInitialize.Invoke();
        }
    }

    /// <summary>
    /// This method is activated upon the initalization of the facebook manager.
    /// </summary>
    /// <param name="onInitialize"></param>
    void OnInitialize(UnityAction onInitialize = null)
    {
        if (onInitialize != null)
        {
            onInitialize.Invoke();
        }
    }

    /// <summary>
    /// This method is activated when the game is hidden from Facebook
    /// </summary>
    /// <param name="isGameShown"></param>
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // A timeScale of 0 freezes Time.deltaTime-driven logic such as InGameScript's idle
            // timer until the game is shown again.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Logs the current player in
    /// </summary>
    /// <param name="onSuccess">Invoked the player successfuly logs in.</param>
    /// <param name="onFail">Invoked if the player fails to log in.</param>
    public void LogIn(FBLogInType fbLoginType, UnityAction onSuccess = null, UnityAction onFail = null)
    {
        //If Facebook is not initialized, we will initialize it and log the player in.
        if (!FB.IsInitialized)
        {
            // Retries the same login once the SDK finishes initializing, so callers don't have to
            // wait for FB.Init themselves.
            Initialize(() => LogIn(fbLoginType, onSuccess, onFail));
            return;
        }

        //Remove all our Events if any one of them are not null.
        if (onLoginSuccessEvent != null)
        {
            // Listeners are cleared first so that only the latest caller's callbacks fire. An
            // earlier pending caller's callbacks are dropped.
            onLoginSuccessEvent.RemoveAllListeners();
        }
        if (onLoginFailEvent != null)
        {
            onLoginFailEvent.RemoveAllListeners();
        }

        //Add the new events to our Unity Events if either one of them are not null.
        if (onSuccess != null)
        {
            onLoginSuccessEvent.AddListener(onSuccess);
        }

        if (onFail != null)
        {
            onLoginFailEvent.AddListener(onFail);
        }

        //Create the Permissions List
        List<string> permissions = new List<string>();

        //We log in the player with the read permissions based on the login type we pass in.
        if (fbLoginType == FBLogInType.LogInWithReadPermissions)
        {
            permissions.Add("public_profile");
            permissions.Add("email");
            permissions.Add("user_friends");
            FB.LogInWithReadPermissions(permissions, OnLoginCallBack);
        }
        else if (fbLoginType == FBLogInType.LogInWithPublishPermissions)
        {
            permissions.Add("publish_actions");
            FB.LogInWithPublishPermissions(permissions, OnLoginCallBack);
        }

    }

    /// <summary>
    /// This method is called when we attempt to log the player in.
    /// </summary>
    /// <param name="result"></param>
    void OnLoginCallBack(IResult result)
    {
        if (result.Error == null)
        {
            // With no error but no login, as when the player cancels the dialog, fail fires.
            if (FB.IsLoggedIn)
            {
                //You can do something here once the player is logged in.
                if (onLoginSuccessEvent != null)
                {
                    onLoginSuccessEvent.Invoke();
                }
            }
            else if (onLoginFailEvent != null)
            {
                onLoginFailEvent.Invoke();
            }
        }
        else
        {
            if (onLoginFailEvent != null)
            {
                onLoginFailEvent.Invoke();
            }
        }
    }



    /// <summary>
    /// Logs the player out, then invokes the callback method onLogOut.
    /// </summary>
    /// <param name="onLogOut">Invoked when logging out the player.</param>
    public void LogOut(UnityAction onLogOut = null)
    {
        FB.LogOut();

        if (onLogOut != null)
        {
            onLogOut.Invoke();
        }
    }

    /// <summary>
    /// Loads the Users profile
    /// </summary>
    /// <param name="onSuccess">Invoked upon successfully acquiring Users profile data</param>
    /// <param name="onFail">Invoked upon failure to acquire User's profile data.</param>
    public void LoadUserProfile(UnityAction onSuccess = null, UnityAction onFail = null)
    {

        //Remove all our events.
        if (onLoadUserProfileSuccess != null)
        {
            onLoadUserProfileSuccess.RemoveAllListeners();
        }
        if (onLoadUserProfileFail != null)
        {
            onLoadUserProfileFail.RemoveAllListeners();
        }

        if (onSuccess != null)
        {
            onLoadUserProfileSuccess.AddListener(onSuccess);
        }

        if (onFail != null)
        {
            onLoadUserProfileFail.AddListener(onFail);
        }

        if (FB.IsLoggedIn)
        {
            //Get Info from Facebook:
            //id = User ID
            //name = The user's Full name
            //first_name = The user's First name
            //middle_name = The user's Middle name
            //last_name = The user's Last name
            FB.API("/me?fields=id,name,first_name,middle_name,last_name", HttpMethod.GET, LoadUserProfileCallBack);

        }
        else
        {
            // After a successful login this re-enters LoadUserProfile and the profile request then
            // runs. If the login fails, onFail is invoked.
            LogIn(FBLogInType.LogInWithReadPermissions, () => LoadUserProfile(onSuccess, onFail), onFail);
        }
    }

    /// <summary>
    /// The callback mehtod for LoadUserProfile.
    /// </summary>
    /// <param name="result"></param>
    private void LoadUserProfileCallBack(IResult result)
    {
        if (result.Error == null)
        {
            // The id, first_name and last_name keys are read directly, so a response missing any
            // of them throws instead of reaching the fail event.
            fbID = result.ResultDictionary["id"].ToString();
            firstName = result.ResultDictionary["first_name"].ToString();
            lastName = result.ResultDictionary["last_name"].ToString();

            JSONObject dictionary = new JSONObject(result.RawResult.ToString());

            middleName = null;
            //If the user has a middle name, we will save that as well.
            if (dictionary.HasField("middle_name"))
            {
                middleName = dictionary["middle_name"].str;
            }

            if (onLoadUserProfileSuccess != null)
            {
                onLoadUserProfileSuccess.Invoke();
            }

        }
        else
        {
            if (onLoadUserProfileFail != null)
            {
                onLoadUserProfileFail.Invoke();
            }
        }
    }

    /// <summary>
    /// Calls the share link method to the Facebook api which will pop up a share window and allow the user to share the link, or cancel it.
    /// 
    /// If the player cancels the share, onCancel will be invoked.
    /// If the player fails for any reason to share the link, the onFail will be invoked.
    /// If the player successfully shares the link, the onSuccess will be invoked.
    /// 
    /// </summary>
    /// <param name="onSuccess">Invoked when the player successfully shares the link.</param>
    /// <param name="onFail">Invoked when the player fails to share the link.</param>
    /// <param name="onCancel">Invoked when the player cancels the share window.</param>
    public void ShareLink(UnityAction onSuccess = null, UnityAction onFail = null, UnityAction onCancel = null)
    {

        //If you are not logged into Facebook, we will log you into Facebook.
        if (!FB.IsLoggedIn)
        {
            // A login failure invokes onFail; only the success path re-enters ShareLink.
            LogIn(FBLogInType.LogInWithReadPermissions, () => ShareLink(onSuccess, onFail, onCancel), onFail);
            return;
        }

        // All four serialized share fields must be set, otherwise the call returns without
        // invoking any callback.
        if (string.IsNullOrEmpty(shareCaption) || string.IsNullOrEmpty(shareDescription) || string.IsNullOrEmpty(shareLink) || string.IsNullOrEmpty(shareImageLink))
        {
            return;
        }

        //If any of the callbacks are not null, we will remove all the callbacks.
        if (onShareLinkSuccess != null)
        {
            onShareLinkSuccess.RemoveAllListeners();
        }

        if (onShareLinkFail != null)
        {
            onShareLinkFail.RemoveAllListeners();
        }

        if (onShareLinkCancel != null)
        {
            onShareLinkCancel.RemoveAllListeners();
        }

        if (onSuccess != null)
        {
            onShareLinkSuccess.AddListener(onSuccess);
        }

        if (onFail != null)
        {
            onShareLinkFail.AddListener(onFail);
        }
        if (onCancel != null)
        {
            onShareLinkCancel.AddListener(onCancel);
        }

        FB.ShareLink(new System.Uri(shareLink), shareCaption, shareDescription, new System.Uri(shareImageLink), OnShareLinkCallBack);

    }


    /// <summary>
    /// Callback method for ShareLink()
    /// </summary>
    /// <param name="result">The result data.</param>
    private void OnShareLinkCallBack(IResult result)
    {
        // Cancelled is checked before Error so that a cancelled dialog counts as a cancel, not a
        // failure. The success path needs a non-empty RawResult, and with no error and no raw
        // result nothing fires.
        if (result.Cancelled)
        {
            //Do something in response to the user cancelling.
            onShareLinkCancel.Invoke();
        }
        else if (!string.IsNullOrEmpty(result.Error))
        {
            //The share action failed for some reason.
            onShareLinkFail.Invoke();
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            //This means the share succeeded
            onShareLinkSuccess.Invoke();
            // This analytics event fires only on a confirmed share. The tap itself is logged
            // separately by callers.
            GameAnalyticsManager.Instance.CreateNewSingleStringEvent("facebookShared");
        }
    }


    /// <summary>
    /// Shares a screenshot of the game.
    /// </summary>
    /// <param name="onUploadSuccess">Invoked if the player successfully shares their screenshot.</param>
    /// <param name="onUpLoadFail">Invoked if the player fails in sharing their screenshot.</param>
    public void ShareScreenShot( UnityAction onUploadSuccess = null, UnityAction onUpLoadFail = null )
    {
        //Logs the player into facebook
        if ( !FB.IsLoggedIn )
        {
            LogIn( FBLogInType.LogInWithReadPermissions, () => ShareScreenShot( onUploadSuccess, onUpLoadFail ), onUpLoadFail );
            return;
        }

        //If we are not in the middle of processing a screen shot already.
        if ( !isProcessingScreenShot )
        {
            //If any if the screenshot upload events are not null.
            if ( onScreenShotUploadSuccess != null )
            {
                //Remove all our events.
                onScreenShotUploadSuccess.RemoveAllListeners();
            }

            if ( onScreenShotUploadFail != null )
            {
                onScreenShotUploadFail.RemoveAllListeners();
            }

            //Now we add our events to the screenshot upload.
            if (onUploadSuccess != null)
            {
                onScreenShotUploadSuccess.AddListener(onUploadSuccess);
            }

            if (onUpLoadFail != null)
            {
                onScreenShotUploadFail.AddListener(onUpLoadFail);
            }

            //This method will process our screen shot and upload it.
            StartCoroutine( ProcessScreenShot() );
        }

    }

    private IEnumerator ProcessScreenShot()
    {
        if ( !isProcessingScreenShot ) 
        {
            //Set this to true to prevent us from processing multiple screen shots further.
            isProcessingScreenShot = true;

            //Wait until the end of the frame before the process continues.
            yield return new WaitForEndOfFrame();

            //Task this frame in a 2d Texture.
            Texture2D screenTexture = new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, true );

            //Read the pixels from the 2D Texture and apply it.
            screenTexture.ReadPixels( new Rect( 0, 0, Screen.width, Screen.height ), 0, 0 );
            screenTexture.Apply();

            //Convert our 2D Texture into a PNG.
            byte[] dataToSave = screenTexture.EncodeToPNG();
            Destroy( screenTexture );

            //Now we save our PNG to the device for later use.
            string destination = Path.Combine( Application.persistentDataPath, System.DateTime.Now.ToString( "yyyy-MM-dd-HHmmss" ) + ".png");
            // Each shot is also written to persistent storage under a timestamp name, so the files
            // accumulate with one per second-resolution name.
            File.WriteAllBytes( destination, dataToSave );

            //Creates a form for our Screenshot, and adds our PNG to it.
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddBinaryData( "image", dataToSave, "Screenshot.png");

            //We post our image to the "me/photos" Graph API which will allow us to upload the image to facebook.
            FB.API( "me/photos", HttpMethod.POST, ShareScreenShotCallback, wwwForm );


        }
    }


    /// <summary>
    /// Callback method for ProcessScreenShot()
    /// </summary>
    /// <param name="result"></param>
    private void ShareScreenShotCallback( IResult result )
    {
        if ( result.Error != null )
        {
            //If got an unexpected error, we simply invoke our onScreenShotUploadFail callback.
            if ( onScreenShotUploadFail != null )
            {
                onScreenShotUploadFail.Invoke();
            }
        }
        else
        {
            //We succesfully upload the ScreenShot to Facebook, and invoke our onScreenShot callback.
            if ( onScreenShotUploadSuccess != null )
            {
                onScreenShotUploadSuccess.Invoke();
            }
        }

        //Allow us to process screen shots further.
        isProcessingScreenShot = false;
    }

    /// <summary>
    /// Loads a User's Profile Picture into an Image.
    /// </summary>
    /// <param name="fbid">The User's Facebook ID.</param>
    /// <param name="profileImage">The image that shows the user's profile picture</param>
    public void SetImageToProfilePicture( string fbid, Image profileImage)
    {
        FB.API( "/" + fbid + "/picture?type=square&height=128&width=128", HttpMethod.GET, pictureResult => {

            if (pictureResult.Texture != null)
            {
                // Pictures under 128 pixels wide or tall use their full size. Larger ones are
                // cropped to 128x128 from the bottom-left. Nothing is set once the image is gone.
                if (profileImage != null && (pictureResult.Texture.height < 128 || pictureResult.Texture.width < 128))
                {
                    profileImage.sprite = Sprite.Create(pictureResult.Texture, new Rect(0, 0, pictureResult.Texture.width, pictureResult.Texture.height), new Vector2());
                }
                else if (profileImage != null)
                {
                    profileImage.sprite = Sprite.Create(pictureResult.Texture, new Rect(0, 0, 128, 128), new Vector2());
                }
            }
            else
            {
                Debug.Log(pictureResult.Error);
            }

        } );
    }
}
