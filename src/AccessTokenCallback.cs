/*
 * Callback type reporting success and the AccessTokenResponse of a token request.
 */
using System.Security.Cryptography; 

public delegate void AccessTokenCallback(bool success, AccessTokenResponse response); 
