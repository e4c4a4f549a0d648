namespace Dalladex.TaskWizards.LibraryCheckOut
{
    using System;
    using SyneRa;
    using SyneRa.Extensions;
    using Dalladex.RecordLookup.Settings;

    /// <summary>
    /// Settings for the Library Check Out wizard.
    /// </summary>
    public class LibraryCheckOutSettings : DalladexBaseClass<LibraryCheckOutSettings>
    {
        #region Fields
        /// <summary>
        /// Kept as text so that the constructor and ReadXmlElement parse the same default through
        /// DateTime.Parse. The result has today's date and the current culture's reading of the
        /// time.
        /// </summary>
        private const string DefaultTime = "8:00 AM";

        /// <summary>
        /// The number of fields available for manual updates.
        /// </summary>
        public const int NumManualUpdateFields = 8;
        #endregion

        #region Constructor

        /// <summary>
        /// Instantiates a new instance of the LibraryCheckOutSettings class.
        /// </summary>
        public LibraryCheckOutSettings()
        {
            // Defaults for a fresh instance. ReadXmlElement overwrites only the elements that
            // appear in the XML, so any element that is absent keeps the value set here.
            EnableBorrowerLookup = false;
            BorrowerLookupSettings = new BorrowerLookupSettings();
            EnableManualUpdates = false;
            // Every slot starts as null. AreManualUpdateFieldsMapped treats null and empty the
            // same, so a new instance reports no mapped fields.
            ManualUpdateFields = new string[NumManualUpdateFields];
            EnableLoanPeriod = false;
            DueDateStyle = DueDateStyles.LoanPeriod;
            // DateTime.Today has no time part, so the default fixed due date is midnight at the
            // start of tomorrow.
            FixedDueDate = DateTime.Today.AddDays(1);
            LoanPeriod = 1;
            LoanPeriodUnit = LoanPeriodUnitOptions.Days;
            LoanPeriodTime = LoanPeriodTimeOptions.CurrentTime;
            // Today's date at the default time. ReadXmlElement falls back to this same value when
            // LoanPeriodFixedTime cannot be read.
            LoanPeriodFixedTime = DateTime.Parse(DefaultTime);
            ShowTime = true;
        }
        #endregion

        #region Enums
        /// <summary>
        /// The type of due date.
        /// </summary>
        public enum DueDateStyles
        {
            /// <summary>
            /// The '<see cref="LoanPeriod"/>' style.
            /// </summary>
            LoanPeriod,

            /// <summary>
            /// The '<see cref="Fixed"/>' style.
            /// </summary>
            Fixed
        }

        /// <summary>
        /// The time units for loan period.
        /// </summary>
        public enum LoanPeriodUnitOptions
        {
            /// <summary>
            /// The '<see cref="Hours"/>' unit.
            /// </summary>
            Hours,

            /// <summary>
            /// The '<see cref="Days"/>' unit.
            /// </summary>
            Days,

            /// <summary>
            /// The '<see cref="Weeks"/>' unit.
            /// </summary>
            Weeks,

            /// <summary>
            /// The '<see cref="Months"/>' unit.
            /// </summary>
            Months,

            /// <summary>
            /// The '<see cref="Years"/>' unit.
            /// </summary>
            Years
        }

        /// <summary>
        /// The time options for loan period.
        /// </summary>
        public enum LoanPeriodTimeOptions
        {
            /// <summary>
            /// The '<see cref="CurrentTime"/>' option.
            /// </summary>
            CurrentTime,

            /// <summary>
            /// The '<see cref="SpecificTime"/>' option.
            /// </summary>
            SpecificTime
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether the borrower card lookup is enabled.
        /// </summary>
        public bool EnableBorrowerLookup { get; set; }

        /// <summary>
        /// Gets or sets the Borrower lookup settings, used in and outside of the wizard.
        /// </summary>
        public BorrowerLookupSettings BorrowerLookupSettings { get; set; }

        /// <summary>
        /// Gets or sets whether the manual updates page is enabled.
        /// </summary>
        public bool EnableManualUpdates { get; set; }

        /// <summary>
        /// Gets or sets the fields for the manual update step.
        /// </summary>
        public string[] ManualUpdateFields { get; set; }

        /// <summary>
        /// Gets or sets whether the loan period is enabled.
        /// </summary>
        public bool EnableLoanPeriod { get; set; }

        /// <summary>
        /// Gets or sets the due date style.
        /// </summary>
        public DueDateStyles DueDateStyle { get; set; }

        /// <summary>
        /// Gets or sets the fixed due date.
        /// </summary>
        public DateTime? FixedDueDate { get; set; }

        /// <summary>
        /// Gets or sets the loan period duration.
        /// </summary>
        public int LoanPeriod { get; set; }

        /// <summary>
        /// Gets or sets the loan period unit.
        /// </summary>
        public LoanPeriodUnitOptions LoanPeriodUnit { get; set; }

        /// <summary>
        /// Gets or sets the loan period time option.
        /// </summary>
        public LoanPeriodTimeOptions LoanPeriodTime { get; set; }

        /// <summary>
        /// Gets or sets the fixed time to for loan period.
        /// </summary>
        public DateTime? LoanPeriodFixedTime { get; set; }

        /// <summary>
        /// Gets or sets whether the time is shown and editable.
        /// </summary>
        public bool ShowTime { get; set; }
        #endregion

        #region XmlSettings Methods
        /// <summary>
        /// Gets the XML config tag.
        /// </summary>
        public override string XmlTag => "LibraryCheckOutSettings";

        /// <summary>
        /// Reads the current element from the xml.
        /// </summary>
        /// <param name="reader">The xml reader.</param>
        /// <param name="currentElement">The current element being read.</param>
        public override void ReadXmlElement(System.Xml.XmlReader reader, string currentElement)
        {
            // Elements with names not listed here are ignored. Each case fills one property, and
            // the others keep their current values.
            switch (currentElement)
            {
                case nameof(this.EnableBorrowerLookup): this.EnableBorrowerLookup = reader.ReadBool();
                    break;

                // This reads into the existing BorrowerLookupSettings instance and does not
                // replace it, so that instance must already exist, as the constructor ensures.
                case nameof(this.BorrowerLookupSettings): this.BorrowerLookupSettings.ReadXml(reader);
                    break;

                // This element holds the fields as one serialized string array rather than as
                // ManualUpdateFields0..7 elements. WriteXml never emits it, so it is read but
                // never written back in this form.
                case "XmlArray": 
                    
                    // Read through a subtree reader, which leaves the reader on this element's end
                    // tag; ReadInnerXml would leave it on the next node, which the reading loop
                    // then skips.
                    string[] manualUpdateFields;
                    using (var subtree = reader.ReadSubtree())
                    {
                        subtree.MoveToContent();
                        manualUpdateFields = XmlUtilities.GetStringArrayFromXmlString(subtree.ReadInnerXml());
                    }

                    //Check for exisiting fields then set them locally 
                    if (manualUpdateFields !=null && manualUpdateFields.Length >= 1)
                    {
                        // Copies at most NumManualUpdateFields entries. Extra entries in the XML
                        // are dropped, and when the XML has fewer, the remaining slots keep their
                        // prior values. For example, a three-entry array fills slots 0 to 2 only.
                        for (int ixFields = 0; ixFields < NumManualUpdateFields; ixFields++)
                        {
                            if (ixFields >= manualUpdateFields.Length)
                            {
                                break; 
                            }
                            // Values from this element are lowercased. Values read from the
                            // ManualUpdateFields0..7 elements are stored as read.
                            this.ManualUpdateFields[ixFields] = manualUpdateFields[ixFields].ToLower();
                        }
                    }
                    break;

                case nameof(this.EnableManualUpdates): this.EnableManualUpdates = reader.ReadBool();
                    break;
                // One element per slot. These names must match the names that WriteXml uses, and
                // they index the array directly, so the array must hold at least eight slots.
                case "ManualUpdateFields0": this.ManualUpdateFields[0] = reader.ReadString();
                    break;
                case "ManualUpdateFields1": this.ManualUpdateFields[1] = reader.ReadString();
                    break;
                case "ManualUpdateFields2": this.ManualUpdateFields[2] = reader.ReadString();
                    break;
                case "ManualUpdateFields3": this.ManualUpdateFields[3] = reader.ReadString();
                    break;
                case "ManualUpdateFields4": this.ManualUpdateFields[4] = reader.ReadString();
                    break;
                case "ManualUpdateFields5": this.ManualUpdateFields[5] = reader.ReadString();
                    break;
                case "ManualUpdateFields6": this.ManualUpdateFields[6] = reader.ReadString();
                    break;
                case "ManualUpdateFields7": this.ManualUpdateFields[7] = reader.ReadString();
                    break;

                case nameof(this.EnableLoanPeriod): this.EnableLoanPeriod = reader.ReadBool();
                    break;
                case nameof(this.DueDateStyle): this.DueDateStyle = reader.ReadEnum<DueDateStyles>(DueDateStyles.LoanPeriod);
                    break;
                // If the value cannot be read, the fallback is tomorrow at midnight, computed at
                // read time rather than at save time.
                case nameof(this.FixedDueDate): this.FixedDueDate = reader.ReadDateTime(DateTime.Today.AddDays(1));
                    break;
                case nameof(this.LoanPeriod): this.LoanPeriod = reader.ReadInt();
                    break;
                // The element name is plural and differs from the property name, so nameof cannot
                // be used here. It must stay in step with the WriteEnum call in WriteXml.
                case "LoanPeriodUnits": this.LoanPeriodUnit = reader.ReadEnum<LoanPeriodUnitOptions>(LoanPeriodUnitOptions.Days);
                    break;
                case nameof(this.LoanPeriodTime): this.LoanPeriodTime = reader.ReadEnum<LoanPeriodTimeOptions>(LoanPeriodTimeOptions.CurrentTime);
                    break;
                // Falls back to the same default that the constructor uses.
                case nameof(this.LoanPeriodFixedTime): this.LoanPeriodFixedTime = reader.ReadDateTime(DateTime.Parse(DefaultTime));
                    break;
                case nameof(this.ShowTime): this.ShowTime = reader.ReadBool();
                    break;
            }
        }

        /// <summary>
        /// Writes the values of properites to the xml.
        /// </summary>
        /// <param name="xmlClassWriter">The xml class writer</param>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // Each element name written here must match the name that ReadXmlElement looks for.
            // Unlike the rest, LoanPeriodUnits is spelled out rather than taken from nameof.
            xmlClassWriter.WriteBool("EnableBorrowerLookup", this.EnableBorrowerLookup);
            xmlClassWriter.WriteClass("BorrowerLookupSettings", this.BorrowerLookupSettings);
            xmlClassWriter.WriteBool("EnableManualUpdates", this.EnableManualUpdates);
            // Writes all eight slots, including null or empty ones. This throws if
            // ManualUpdateFields has fewer than eight entries.
            xmlClassWriter.WriteString("ManualUpdateFields0", this.ManualUpdateFields[0]);
            xmlClassWriter.WriteString("ManualUpdateFields1", this.ManualUpdateFields[1]);
            xmlClassWriter.WriteString("ManualUpdateFields2", this.ManualUpdateFields[2]);
            xmlClassWriter.WriteString("ManualUpdateFields3", this.ManualUpdateFields[3]);
            xmlClassWriter.WriteString("ManualUpdateFields4", this.ManualUpdateFields[4]);
            xmlClassWriter.WriteString("ManualUpdateFields5", this.ManualUpdateFields[5]);
            xmlClassWriter.WriteString("ManualUpdateFields6", this.ManualUpdateFields[6]);
            xmlClassWriter.WriteString("ManualUpdateFields7", this.ManualUpdateFields[7]);
            xmlClassWriter.WriteBool("EnableLoanPeriod", this.EnableLoanPeriod);
            xmlClassWriter.WriteEnum("DueDateStyle", this.DueDateStyle);
            xmlClassWriter.WriteDateTime("FixedDueDate", this.FixedDueDate);
            xmlClassWriter.WriteNumber("LoanPeriod", this.LoanPeriod);
            xmlClassWriter.WriteEnum("LoanPeriodUnits", this.LoanPeriodUnit);
            xmlClassWriter.WriteEnum("LoanPeriodTime", this.LoanPeriodTime);
            xmlClassWriter.WriteDateTime("LoanPeriodFixedTime", this.LoanPeriodFixedTime);
            xmlClassWriter.WriteBool("ShowTime", this.ShowTime);
        }
        #endregion
        
        #region Methods
        /// <inheritdoc/>
        public override LibraryCheckOutSettings DeepClone()
        {
            // The initializer runs after the constructor, so the clone starts with its own new
            // eight-slot array. The loop below then fills that array instead of sharing this
            // instance's array.
            var newSettings = new LibraryCheckOutSettings
            {
                EnableBorrowerLookup = this.EnableBorrowerLookup,
                BorrowerLookupSettings = (BorrowerLookupSettings)this.BorrowerLookupSettings.DeepClone(),
                EnableManualUpdates = this.EnableManualUpdates,
                DueDateStyle = this.DueDateStyle,
                FixedDueDate = this.FixedDueDate,
                EnableLoanPeriod = this.EnableLoanPeriod,
                LoanPeriod = this.LoanPeriod,
                LoanPeriodUnit = this.LoanPeriodUnit,
                LoanPeriodTime = this.LoanPeriodTime,
                LoanPeriodFixedTime = this.LoanPeriodFixedTime,
                ShowTime = this.ShowTime
            };

            // Copies element by element so that later edits to either instance's fields do not
            // show up in the other.
            for (int i = 0; i < NumManualUpdateFields; i++) 
            {
                newSettings.ManualUpdateFields[i] = this.ManualUpdateFields[i];
            }

            return newSettings;
        }

        /// <summary>
        /// Checks to see if at least one of the 8 managed fields is mapped for manual updates.
        /// </summary>
        /// <returns><c>True</c> if at least one field is mapped. <c>False</c> all fields are empty.</returns>
        public bool AreManualUpdateFieldsMapped()
        {
            // Returns true as soon as any slot has text, so a single mapped field anywhere in the
            // array is enough.
            foreach (var field in this.ManualUpdateFields)
            {
                // If any field is mapped, return that there are fields.
                if (!String.IsNullOrEmpty(field))
                {
                    return true;
                }
            }
            // If no fields are mapped, return there are none.
            return false;
        }

        /// <summary>
        /// Checks whether the loan period is configured.
        /// </summary>
        /// <returns><c>True</c> if the loan period is enabled.</returns>
        public bool IsLoanPeriodConfigured()
        {
            // Reports only the enabled flag. It does not check whether LoanPeriod, the unit or
            // FixedDueDate hold usable values.
            return this.EnableLoanPeriod;
        }
        #endregion
    }
}
