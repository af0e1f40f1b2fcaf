/*
 * Callback reporting whether a post succeeded, along with its text.
 */
using System.Security.Cryptography; 

public delegate void PostTweetCallback(bool success, string text); 
