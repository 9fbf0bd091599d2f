/*
 * Example menu whose button sets the status text, logs an achievement-unlocked app event with a
 * description parameter, and writes a hint containing the app ID to the log view.
 */
using System.Collections.Generic;

namespace Facebook.Unity.Example
{
    internal class AppEvents : MenuBase
    {
        protected override void GetGui()
        {
            if (Button("Log FB App Event"))
            {
                Status = "Logged FB.AppEvent";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("fb_description", "Clicked 'Log AppEvent' button");
                // No value to sum is sent, only the parameter dictionary.
                FB.LogAppEvent("fb_mobile_achievement_unlocked", null, parameters);
                LogView.AddLog("You may see results showing up at https://www.facebook.com/analytics/" + FB.AppId);
            }
        }
    }
}
