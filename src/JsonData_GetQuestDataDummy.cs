/*
 * A member-less subclass of LitJson's JsonData, distinct only by type.
 */
using LitJson;

public class JsonData_GetQuestDataDummy : JsonData {}
