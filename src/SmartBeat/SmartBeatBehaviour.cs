using UnityEngine;


namespace SmartBeat
{
	public class SmartBeatBehaviour : MonoBehaviour
	{
		private const string APP_KEY = "YOUR_SMARTBEAT_APP_KEY";
		
		// Use this for initialization
		void Awake ()
		{
			// Awake runs before any Start, so the SDK is set up early; enabled() always returns
			// true, so reporting is always on.
			SmartBeat.init (APP_KEY, enabled ());
        	init ();
		}
		
        private void init()
        {
        }
        
        private bool enabled ()
        {
            bool enabled = true;
            return enabled;
        }

        /// <summary>
        /// Raises the application pause event.
        /// </summary>
        /// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
        void OnApplicationPause(bool pauseStatus) {
            // Forwards both pausing and resuming to the SDK.
            SmartBeat.onPause (pauseStatus);
        }
	}
}
