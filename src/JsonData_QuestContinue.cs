/*
 * Subclasses LitJson's JsonData with an empty body, adding no behavior.
 */
using LitJson;

public class JsonData_QuestContinue : JsonData {}
