using System.Linq;

namespace Twitter
{
    /// <summary>
    /// A wrapper for the data returned from calling an access token
    /// </summary>
    public class AccessTokenResponse
    {
        /// <summary>
        /// The OAuth Token
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// The OAuth Token Secret
        /// </summary>
        public string TokenSecret { get; set; }

        /// <summary>
        /// The user id, sent from twitter
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// The Screename of the user who call the auth
        /// </summary>
        public string ScreenName { get; set; }
    }
}
