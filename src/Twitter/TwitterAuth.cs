/*
 * Plain data holders for a token and its secret; the access one also carries a user id and screen
 * name.
 */
using UnityEngine;
using MiniJSON;


namespace Twitter
{
    public class RequestTokenResponse
    {
        public string Token { get; set; }
        public string TokenSecret { get; set; }
    }

    public class AccessTokenResponse
    {
        public string Token { get; set; }
        public string TokenSecret { get; set; }
        public string UserId { get; set; }
        public string ScreenName { get; set; }
    }
}
