// Callbacks of the sign-in, restore and account-link screens.
public delegate void CallbackSocialLogin();
public delegate void CallbackFinishRestore(object data);
public delegate void CallbackFinishLinkAccount(object data);
