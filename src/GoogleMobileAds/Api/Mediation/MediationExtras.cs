/*
 * Base class for mediation extras: subclasses name the builder class for each platform, and the
 * constructor gives every instance an empty Extras dictionary of string key-value pairs.
 */
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api.Mediation
{
    /// <summary>
    /// Mediation extras.
    /// </summary>
    public abstract class MediationExtras
    {
        public abstract String AndroidMediationExtraBuilderClassName { get; }

        public abstract String IOSMediationExtraBuilderClassName { get; }

        /// <summary>
        /// Retrieves the extras object.
        /// </summary>
        public Dictionary<string, string> Extras { get; protected set; }

        public MediationExtras()
        {
            this.Extras = new Dictionary<string, string>();
        }
    }
}
