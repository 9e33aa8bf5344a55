/*
 * Shows an online high-score table and posts scores to a web leaderboard service, using WWW
 * requests run as coroutines. Awake publishes the scene's instance through the static Instance and
 * detaches the row template. Show opens the panel and downloads; AddScore uploads, then downloads
 * again. Each download hands its text to FormatHighscore, which fills highscoresList, and
 * InstantiateScores rebuilds the rows from it, asking FacebookManager for each picture. Downloads
 * run only while holder is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One parsed leaderboard line: fields 0 to 3 of a pipe-separated row, in the order fbid, score,
/// secondScore, username.
/// </summary>
public struct HighScore {
    public string fbid;
    public int score;
    public int secondScore;
    public string username;

    public HighScore(string _fbid, int _score, int _secondScore, string _username) {
        fbid = _fbid;
        score = _score;
        secondScore = _secondScore;
        username = _username;
    }
}

public class LeaderboardManager : MonoBehaviour {
    /// <summary>
    /// Set by the most recent Awake and null until one has run.
    /// </summary>
    private static LeaderboardManager instance;

    [SerializeField] private GameObject holder;
    [SerializeField] private GameObject scoreContent;
    [SerializeField] private GameObject scoreEntry;

    HighScore[] highscoresList;

    string privateCode = "YOUR_DREAMLO_PRIVATE_CODE";
    string publicCode = "YOUR_DREAMLO_PUBLIC_CODE";
    string webURL = "http://dreamlo.com/lb/";

    public static LeaderboardManager Instance {
        get {
            return instance;
        }
    }
    
    private void Awake() {
        instance = this;
        SeparateScoreEntry();
    }

    private void Update() {
        // Pressing A uploads score 2 with secondScore 0 for FacebookManager's user, under the name
        // "first last".
        if (Input.GetKeyDown(KeyCode.A)) { 
            FacebookManager manager = FacebookManager.Instance;
            AddScore(manager.GetFBID,2, 0, manager.GetFirstName + " " + manager.GetLastName);
        }
    }

    private void SeparateScoreEntry() {
        if (scoreEntry==null) {
            return;
        }
        // The template is hidden and moved under this object so it is never among scoreContent's
        // children, which ClearLeaderboards destroys.
        scoreEntry.gameObject.SetActive(false);
        scoreEntry.transform.SetParent(transform);
    }

    /// <summary>
    /// Shows the leaderboard and downloads score from the scoreboard service (Dreamlo)
    /// </summary>
    public void Show() {        
        if(holder != null) {
            holder.SetActive(true);          
        }

        DownloadHighScores();
    }

    /// <summary>
    /// Hides the leaderboard.
    /// </summary>
    public void Hide() {
        if(holder != null) {
            holder.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the leaderboards and request to destroy all its entries
    /// </summary>
    private void ClearLeaderboards() {
        // Destroy is deferred to the end of the frame, so the old rows still exist while
        // InstantiateScores adds new ones in the same call.
        foreach (Transform t in scoreContent.transform) {
            Destroy(t.gameObject);
        }
    }

    /// <summary>
    /// Adds the score to the Dreamlo using fbid , score, and second win 
    /// </summary>
    /// <param name="fbid">Fbid.</param>
    /// <param name="score">Score.</param>
    /// <param name="secondScore">Second score.</param>
    public void AddScore(string fbid, int score, int secondScore, string username) {
        StartCoroutine(UploadScore(fbid, score, secondScore, username));
    }

    private IEnumerator UploadScore(string fbid, int score, int secondScore, string username) {
        // Id and name are URL-escaped, and the scores go in as plain decimal text, giving a path
        // of add/id/score/secondScore/name.
        WWW www = new WWW(webURL +privateCode + "/add/" + WWW.EscapeURL(fbid) + "/" + score + "/" + secondScore + "/" + WWW.EscapeURL(username));
        yield return www;

        if (string.IsNullOrEmpty(www.error)) {
            print("Upload Successful to Dreamlo");
            // The refreshed list is fetched only if the panel is showing, because
            // DownloadHighScores checks holder.
            DownloadHighScores();
        }else {
            print("Error Uploading :" + www.error);
        }
    }

    /// <summary>
    /// Downloads the high scores.
    /// </summary>
    public void DownloadHighScores() {
        // Nothing is requested while the panel is hidden. Show activates holder before calling
        // this.
        if (holder.activeSelf) {
            StartCoroutine(DownloadHighScoresFromDatabase());
        }
    }
    
    private IEnumerator DownloadHighScoresFromDatabase() {
        // Requests up to 100 rows as pipe-delimited text.
        WWW www = new WWW(webURL + publicCode + "/pipe/100");
        yield return www;
        
        if (string.IsNullOrEmpty(www.error)) {
            FormatHighscore(www.text);
        }else {
            print("FAILED TO DOWNLOAD HIGHSCORE");
        }
    }

    /// <summary>
    /// It will create a new instance of the leaderboard entries and populate them with the values sent by the server
    /// </summary>
    public void InstantiateScores() {
        ClearLeaderboards();

        for (int i = 0; i < highscoresList.Length; i++) {
            GameObject newEntry = Instantiate(scoreEntry);
            newEntry.transform.SetParent(scoreContent.transform);
            newEntry.transform.localPosition = scoreContent.transform.localPosition;
            newEntry.transform.localRotation = scoreContent.transform.localRotation;
            newEntry.transform.localScale = Vector3.one;
            newEntry.SetActive(true);
            
            Text username = newEntry.transform.Find("Name").GetComponent<Text>();
            Text score = newEntry.transform.Find("Score").GetComponent<Text>();
            Image userImage =  newEntry.transform.Find("Picture").GetComponent<Image>();
            
            // Rank is 1-based and '+' becomes a space, so 'Ann+Lee' in first place reads '1.Ann
            // Lee'.
            username.text = (i+1) +"." + highscoresList[i].username.Replace("+"," ");
            score.text = highscoresList[i].score.ToString();
            
            FacebookManager manager = FacebookManager.Instance;
            string fbid = highscoresList[i].fbid;
            manager.SetImageToProfilePicture(fbid, userImage);
            
            // A match with the logged-in user is only logged. The row is left as it is.
            if (manager.isLoggedIn) {
                if (manager.GetFBID == highscoresList[i].fbid) {
                    print("USER is in the leaderboards");
                }
            }
        }
    }

    private void FormatHighscore(string textStream) {
        // Blank lines are dropped, so a trailing newline adds no row.
        string [] entries = textStream.Split(new char [] {'\n'}, System.StringSplitOptions.RemoveEmptyEntries);
        highscoresList = new HighScore [entries.Length];

        for (int i = 0; i < entries.Length; i++) {
			// Each line needs at least four '|' fields. '123|50|7|Ann' gives fbid 123, score 50,
			// secondScore 7 and username Ann. A missing field or a non-integer score throws and
			// ends the coroutine before the rows are rebuilt.
			string [] entryInfo = entries[i].Split(new char[] {'|'});
            string fbid = entryInfo[0];
            int score = int.Parse(entryInfo[1]);
            int secondScore = int.Parse(entryInfo[2]);
            string username = entryInfo[3];
            highscoresList[i] =  new HighScore(fbid, score, secondScore, username); 
        }
        
        InstantiateScores();
    }
}
