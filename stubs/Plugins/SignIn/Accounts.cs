// Stand-in for the player-accounts service behind Game Center and Google Play Games sign-in. There
// is no account server here: the player is never logged in, so a login or a new account is refused
// (the login event reports the service as unavailable) and a logout reports that nothing changed.
using System;

public class AccountResponseInfo
{
    /// <summary>The answer when there is no account service to reach.</summary>
    public const int ERROR_SERVICE_UNAVAILABLE = -1;

    public AccountResponseInfo(int error_code) { ErrorCode = error_code; }

    public int ErrorCode { get; }
}

/// <summary>The account service's address (no request is made here).</summary>
public static class AccountsApiRelay
{
    public static string Url { get; set; } = "gcs://core.example/core.php";
}

/// <summary>A social network's sign-in under the accounts: never signed in.</summary>
public class AccountAdapter
{
    public AccountAdapter(string social_network_type) { SocialNetworkType = social_network_type; }
    public string SocialNetworkType { get; }
    public bool IsLoggedIn { get { return false; } }
}

public class AccountsManager
{
    public static AccountsManager Instance { get; } = new AccountsManager();

    public static event Action<AccountResponseInfo> on_account_login_event;
    public static event Action<bool> on_accounts_logout_event;

    public bool IsLoggedIn { get { return false; } }

    public void initialize() { }

    public void login(string social_network_type, string user_name, string password) { refuse(); }

    public void create_account(string social_network_type, string user_name, string password) { refuse(); }

    public void logout(string social_network_type) { on_accounts_logout_event?.Invoke(false); }

    public AccountAdapter get_account_adapter(string social_network_type) { return new AccountAdapter(social_network_type); }

    /// <summary>No social account is attached, so nothing is detached.</summary>
    public void detach_social_account(string social_network_type, bool log_out) { on_accounts_logout_event?.Invoke(false); }

    private static void refuse() { on_account_login_event?.Invoke(new AccountResponseInfo(AccountResponseInfo.ERROR_SERVICE_UNAVAILABLE)); }
}
