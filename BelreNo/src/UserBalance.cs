/*
 * Plain property containers that group a user's balances into four lists by kind (main, voice, SMS
 * and data); they hold values only and carry no logic.
 */
using System;
using System.Collections.Generic;

namespace BelreNo
{
    public class UserBalance
    {
        /// <summary>
        /// None of the four lists is created here, so each stays null until a caller assigns it.
        /// </summary>
        public List<MainBalance> MainBalance { get; set; }
        public List<VoiceBalance> VoiceBalance { get; set; }
        public List<SMSBalance> SMSBalance { get; set; }
        public List<DataBalance> DataBalance { get; set; }
    }

    public class MainBalance
    {
        public string Type { get; set; }
        public string Name { get; set; }
        public double TotalValue { get; set; }
        public double AvailableValue { get; set; }
        /// <summary>
        /// This is a whole number here, whereas the voice and SMS classes keep ValidityPeriod as a
        /// string.
        /// </summary>
        public int ValidityPeriod { get; set; }
        /// <summary>
        /// Dates in these classes are kept as raw strings, with no parsing or format applied by
        /// this code.
        /// </summary>
        public string ExpiryDateAsString { get; set; }
    }

    public class VoiceBalance
    {
        public string Type { get; set; }
        public string Name { get; set; }
        public double TotalValue { get; set; }
        public double AvailableValue { get; set; }
        public string ExpiryDateAsString { get; set; }
        public string ValidityPeriod { get; set; }
    }

    public class SMSBalance
    {
        public string Type { get; set; }
        public string Name { get; set; }
        public double TotalValue { get; set; }
        public double AvailableValue { get; set; }
        public string ExpiryDateAsString { get; set; }
        public string ValidityPeriod { get; set; }
    }

    public class DataBalance
    {
        public string Name { get; set; }
        public string ServiceName { get; set; }
        public double TotalValue { get; set; }
        /// <summary>
        /// Used and remaining amounts are stored separately, and nothing here checks that they add
        /// up to TotalValue.
        /// </summary>
        public double UsedValue { get; set; }
        public double RemainingValue { get; set; }
        public string StartDateAsString { get; set; }
        public string OverdueDateAsString { get; set; }
        public string EndDateAsString { get; set; }
    }
}
