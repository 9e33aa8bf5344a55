/// <summary>
/// The permissions that FacebookManager.LogIn asks for.
/// </summary>
public enum FBLogInType
{
    LogInWithReadPermissions,
    LogInWithPublishPermissions
}
