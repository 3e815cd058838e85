// Server error codes (error_code strings) that get a special dialog.
public enum ErrorCode
{
    SYS_APP_IN_MAINTAINANCE,
    CUS_CP_PAID_COIN_NOT_ENOUGH
}
