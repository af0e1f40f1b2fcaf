/*
 * Fills the sibling UIPopupList with Localization.knownLanguages, selects the current language,
 * and writes each chosen entry back to Localization.language.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof (UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
  private UIPopupList mList;

  private void Start()
  {
    this.mList = this.GetComponent<UIPopupList>();
    // With no known languages, the popup keeps its existing items, but the change handler is still
    // registered below.
    if (Localization.knownLanguages != null)
    {
      this.mList.items.Clear();
      for (int index = 0; index < Localization.knownLanguages.Length; ++index)
        this.mList.items.Add(Localization.knownLanguages[index]);
      this.mList.value = Localization.language;
    }
    EventDelegate.Add(this.mList.onChange, new EventDelegate.Callback(this.OnChange));
  }

  private void OnChange()
  {
    // Reads UIPopupList.current, the list raising the event, rather than the cached mList.
    Localization.language = UIPopupList.current.value;
  }
}
