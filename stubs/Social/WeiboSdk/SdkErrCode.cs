// Stands in for the Sina Weibo SDK's SdkErrCode: how a sign-in ended.
namespace WeiboSdk
{
    public enum SdkErrCode
    {
        SDKERR_SUCCESS,
        SDKERR_HTTP_ERROR,
        SDKERR_PARAM_ERROR
    }
}
