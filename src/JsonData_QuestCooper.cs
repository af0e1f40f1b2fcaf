/*
 * A JsonData subclass with no members; it differs only in type.
 */
using LitJson;

public class JsonData_QuestCooper : JsonData {}
