/*
 * Callback reporting success and the RequestTokenResponse of a token request.
 */
using System.Security.Cryptography; 

public delegate void RequestTokenCallback(bool success, RequestTokenResponse response); 
