/*
 * Declares no members, so instances act just as LitJson's JsonData does.
 */
using LitJson;

public class JsonData_QuestStart : JsonData {}
