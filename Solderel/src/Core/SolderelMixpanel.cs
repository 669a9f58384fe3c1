/*
 * Analytics helper with no instance state: GetInstance builds a new object on each call and does
 * not use the context. Track checks an event against Comman.DicMixPanelEvents and the current
 * profile. Any exception during those steps is passed to Comman.MintException.
 */
using Android.Content;
using Org.Json;
using System;

namespace Solderel.Core
{
    public class SolderelMixpanel
    {
        public static SolderelMixpanel GetInstance(Context context)
        {
            return new SolderelMixpanel();
        }

        public void Track(MixpanelEvents evt, JSONObject jobj)
        {

            try
            {
                
                // If this lookup throws, for example for an event the map lacks, the catch below
                // logs the error and Track returns normally.
                var objValue = Solderel.Core.Comman.DicMixPanelEvents[evt];

                // Both the event entry and Comman.Profile must be non-null before the priority and
                // log level are read.
                if (objValue != null && Solderel.Core.Comman.Profile != null)
                {
                   
                    int priority = objValue.priority;
                    int currentLevel = Solderel.Core.Comman.Profile.MixpanelLogLevel;
                }
            }
            catch (System.Exception ex)
            {
                Solderel.Core.Comman.MintException("SolderelMixpanel", "SharedInstance", ex);
            }
        }

        public void Identify()
        {
            
        }

        public void PeopleSet(JSONObject jobj)
        {
           
        }

        /// <summary>
        /// Converts a JSONObject through the Serialize extension and returns an empty string if
        /// that call throws.
        /// </summary>
        string SerializeNSObject(JSONObject jobj)
        {
            string value = "";
            try
            {
                value = jobj.Serialize();
            }
            catch (System.Exception ex)
            {
                Core.Comman.MintException("SolderelMixpanel", "SerializeNSObject", ex);
            }
            
            return value;
        }
    }
}
