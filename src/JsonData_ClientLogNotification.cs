/*
 * Empty JsonData type that names the data for the client log notification loader.
 */
using LitJson;

public class JsonData_ClientLogNotification : JsonData
{
}
