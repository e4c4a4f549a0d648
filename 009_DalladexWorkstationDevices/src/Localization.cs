/*
 * Holds fixed English captions and error messages for the pad's LCD buttons and NDA parsing
 * failures, and hands them all out together as one list.
 */
using System;
using System.Collections.Generic;

namespace Dalladex.WorkstationDevices
{
    public static class Localization
    {
        /// <summary>
        /// These four button captions come first in the list built below.
        /// </summary>
        public const string LcdBackButtonCaption = "Back";
        public const string LcdNextButtonCaption = "Next";
        public const string LcdClearButtonCaption = "Clear";
        public const string LcdDoneButtonCaption = "Done";
        public const string UnableToParseNdaString = "Unable to parse NDA text, see dalladex.log for more information";
        public const string UnableToParseAdjustRefreshString = "Unable to parse NDA text. Lower the signature pad's Line Tolerance in the Workstation Options and try again";
        public const string ParsingErrorTitle = "Error Generating NDA";

        /// <summary>
        /// Builds a new seven-entry list on each call, in declaration order, so a caller can change
        /// it without affecting later calls.
        /// </summary>
        public static List<String> GetProjectCaptions()
        {
            var captions = new List<String>();
            captions.Add(LcdBackButtonCaption);
            captions.Add(LcdNextButtonCaption);
            captions.Add(LcdClearButtonCaption);
            captions.Add(LcdDoneButtonCaption);
            captions.Add(UnableToParseNdaString);
            captions.Add(UnableToParseAdjustRefreshString);
            captions.Add(ParsingErrorTitle);

            return captions;
        }
    }
}
