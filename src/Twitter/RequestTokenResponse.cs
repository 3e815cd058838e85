using System.Linq;

namespace Twitter
{
    /// <summary>
    /// A wrapper for the data returned from calling a request token
    /// </summary>
    public class RequestTokenResponse
    {
        /// <summary>
        /// The OAuthToken
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// The OAuthToken secret
        /// </summary>
        public string TokenSecret { get; set; }
    }
}
