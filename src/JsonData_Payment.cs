/*
 * Empty JsonData subclass used as the payment loader's JSON type argument.
 */
using LitJson;

public class JsonData_Payment : JsonData
{

}
