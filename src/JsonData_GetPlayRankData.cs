/*
 * Adds nothing to JsonData; LoadJsons_GetPlayRankData names it as first type argument.
 */
using LitJson;

public class JsonData_GetPlayRankData : JsonData {}
