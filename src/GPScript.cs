/*
 * Initializes GrowthPush in Awake with the Inspector-set application id, secret, environment,
 * debug flag and sender id. It then tracks a "Launch" event, sets device tags and clears the
 * badge.
 */
using UnityEngine;

public class GPScript : MonoBehaviour
{
  public int applicationId = 0;
  public string secret = "secret";
  public bool debug = true;
  public GrowthPush.Environment environment = GrowthPush.Environment.Development;
  public string senderId = "senderId";

  private void Awake()
  {
    GrowthPush.Initialize(this.applicationId, this.secret, this.environment, this.debug, this.senderId);
    GrowthPush.TrackEvent("Launch");
    GrowthPush.SetDeviceTags();
    GrowthPush.ClearBadge();
  }

  private void Update()
  {
  }
}
