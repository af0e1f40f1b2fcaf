/*
 * An empty JsonData subclass; all behavior is inherited from LitJson's JsonData.
 */
using LitJson;

public class JsonData_TitleBannerList : JsonData
{
}
