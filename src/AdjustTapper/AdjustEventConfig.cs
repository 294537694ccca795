/*
 * Event record that adds name, ID and type strings to the base event data.
 */
using UnityEngine;

namespace AdjustTapper
{
    public class AdjustEventConfig : TapperEventDataBase
    {
        public string eventName;
        public string eventID;
        public string eventType;
        /// <summary>
        /// Passes markType and eventID only to the base constructor and assigns none of the three
        /// public fields here.
        /// </summary>
        public AdjustEventConfig(MarkType markType, string eventID) : base(markType, eventID)
        {

        }
    }
}
