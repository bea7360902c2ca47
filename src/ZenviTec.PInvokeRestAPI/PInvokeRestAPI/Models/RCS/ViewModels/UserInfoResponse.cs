namespace ZenviTec.PInvokeRestAPI.Models.RCS.ViewModels
{
    /// <summary>
    /// Answer of the user info call; StatusCode 200 means the token is valid.
    /// </summary>
    public class UserInfoResponse
    {
        public int StatusCode { get; set; }
        public ResultContent ResultContent { get; set; }
    }
}
