using System;
using BrataRen.Framework.Services;

/// <summary>
/// The player's id: made once, on the first start, and kept under "userService_UserId", so it
/// stays the same across sessions (and across the data migration, which copies that key).
/// </summary>
public class UserService : IProvider
{
    private const string USER_ID_KEY = "userService_UserId";

    public string GetUserID()
    {
        if (!GameServices.GetDB().HasKey(USER_ID_KEY))
        {
            GameServices.GetDB().SetString(USER_ID_KEY, Guid.NewGuid().ToString(), true);
        }
        return GameServices.GetDB().GetString(USER_ID_KEY, string.Empty);
    }

    #region IProvider
    public void Awake()
    {
    }

    public void Start()
    {
        GetUserID();
    }

    public void Destroy()
    {
    }
    #endregion
}
