/*
 * Keeps one control's print-layout parameters (nesting mode, nesting distance, maximum count,
 * paper-cut saving and maximum height) as a change-notifying object, plus a DoTwoUpPrinting flag
 * derived from them. Each setter raises PropertyChanged only on an actual change. Instances built
 * with a constructor that takes arguments also listen to their own event, so changes to
 * NestingMode or MaximumCount recompute DoTwoUpPrinting. Setting DoTwoUpPrinting writes
 * MaximumCount and NestingMode in turn. Fixed sentinel values mark fields that are not uniform.
 * PrintSetting returns a LantavoPrintSetting only when AnythingNonUnitary reports none of these
 * markers.
 */
using System;
using System.ComponentModel;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Kombiniert die Informationen der Kontorllen-Definition der drucktechnischen Parameter.
    /// </summary>
    public sealed class LantavoUnitaryPrintSetting : INotifyPropertyChanged
    {
        private LantavoNestMode _nestingMode = default(LantavoNestMode);
        public const string NestingModePropertyName = "NestingMode";
        /// <summary>
        /// NestNone is the non-unitary mode, and AnythingNonUnitary reports it as non-unitary
        /// whatever the other fields hold.
        /// </summary>
        public static readonly LantavoNestMode NonUnitaryNestingMode = LantavoNestMode.NestNone;

        private double _nestingDistance = default(double);
        public const string NestingDistancePropertyName = "NestingDistance";
        /// <summary>
        /// The -1 sentinels are compared with exact equality in AnythingNonUnitary, so only an
        /// exact -1 counts.
        /// </summary>
        public static readonly double NonUnitaryNestingDistance = -1;

        private int _maximumCount = default(int);
        public const string MaximumCountPropertyName = "MaximumCount";
        public static readonly int NonUnitaryMaximumCount = -1;

        private bool? _savePaperCut = default(bool?);
        public const string SavePaperCutPropertyName = "SavePaperCut";
        /// <summary>
        /// Null marks a paper-cut setting that is not uniform.
        /// </summary>
        public static readonly bool? NonUnitarySavePaperCut = default(bool?);

        private double _maximumHeight = default(double);
        public const string MaximumHeightPropertyName = "MaximumHeight";
        public static readonly double NonUnitaryMaximumHeight = -1;

        /// <summary>
        /// This flag has no non-unitary constant and is not set by any Update overload. Apart from
        /// its own setter, it changes only through This_PropertyChanged.
        /// </summary>
        private bool? _doTwoUpPrinting = default(bool?);
        public const string DoTwoUpPrintingPropertyName = "DoTwoUpPrinting";

      public LantavoNestMode NestingMode
        {
          get   { return _nestingMode; }
            set
            {
                // Assigning the same mode raises nothing, so an unchanged mode never re-enters
                // This_PropertyChanged.
                if (_nestingMode != value)
                {
                    _nestingMode = value;
                    OnPropertyChanged(NestingModePropertyName);
                }
            }
        }

      public double NestingDistance
      {
        get { return _nestingDistance; }
        set
        {
          if (_nestingDistance != value)
          {
            _nestingDistance = value;
            OnPropertyChanged(NestingDistancePropertyName);
          }
        }
      }

      public int MaximumCount
        {
          get { return _maximumCount; }
            set
            {
                if (_maximumCount != value)
                {
                    _maximumCount = value;
                    OnPropertyChanged(MaximumCountPropertyName);
                }
            }
        }

      public bool? SavePaperCut
      {
        get { return _savePaperCut; }
        set
        {
          if (_savePaperCut != value)
          {
            _savePaperCut = value;
            OnPropertyChanged(SavePaperCutPropertyName);
          }
        }
      }

      public double MaximumHeight
        {
          get { return _maximumHeight; }
            set
            {
                if (_maximumHeight != value)
                {
                    _maximumHeight = value;
                    OnPropertyChanged(MaximumHeightPropertyName);
                }
            }
        }

      
      /// <summary>
      /// Flag, ob im 2-Up-Modus gedruckt wird.
      /// Beim Setzen werden MaximumCount und NestingMode entsprechend angepasst.
      /// </summary>
      public bool? DoTwoUpPrinting
      {
        get { return _doTwoUpPrinting; }
            set
            {
                //Don't refresh if nothing has changed!
                if (value != _doTwoUpPrinting)
                {
                    // The field is stored before the writes below, because each write can re-enter
                    // this setter through This_PropertyChanged. Example from NestNone: setting
                    // true first sets MaximumCount to 2, and the handler resets the flag to null.
                    // Then NestingMode becomes Nest2Up, the handler sets it back to true, and the
                    // flag ends as true.
                    _doTwoUpPrinting = value;
                    if (_doTwoUpPrinting.HasValue)
                    {
                        if (_doTwoUpPrinting.Value)
                        {
                            // The count is written before the mode, so when the Nest2Up change
                            // reaches the handler, MaximumCount already equals 2.
                            MaximumCount = 2;
                            NestingMode = LantavoNestMode.Nest2Up;
                        }
                        else
                        {
                            // Choosing false switches only the nesting mode and leaves
                            // MaximumCount as it was.
                            NestingMode = LantavoNestMode.NestOneUp;
                        }
                        // The event is raised only when the stored value is true or false.
                        OnPropertyChanged(DoTwoUpPrintingPropertyName);
                    }
                }
            }
        }

        /// <summary>
        /// Konstruktor, der einen leeren Satz von LantavoUnitaryPrintSetting erstellt.
        /// (ist für den Wizard sinnvoll, der eine solche Definition als Transportobjekt benutzt)
        /// </summary>
        public LantavoUnitaryPrintSetting()
        {
        }

        /// <summary>
        /// Konstruktor mit allen notwendigen Parametern.
        /// </summary>
        public LantavoUnitaryPrintSetting(LantavoNestMode nestingMode, double nestingDistance, int maximumCount, bool? savePaperCut, double maximumHeight)
        {
            // The handler is attached after the initial Update, so the values given here do not
            // set DoTwoUpPrinting. The parameterless constructor never attaches it.
            Update(nestingMode, nestingDistance, maximumCount, savePaperCut, maximumHeight);
            PropertyChanged += This_PropertyChanged;
        }

        /// <summary>
        /// Konstruktor mit einem notwendigen Datenobjekt.
        /// </summary>
        public LantavoUnitaryPrintSetting(LantavoPrintSetting printSetting)
        {
            // The check comes first, so the constructor throws before it copies anything.
            if (printSetting == null)
            {
                throw new ArgumentNullException("printSetting");
            }
            Update(printSetting);
            PropertyChanged += This_PropertyChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName) { LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName)); }

        /// <summary>
        /// Wenn sich die Werte der Property verändern müssen auch andere aktualisiert werden.
        /// </summary>
        private void This_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //Prevent exception thrown in handling events!
            try
            {
                // Only NestingMode and MaximumCount changes affect the flag. The flag's own event
                // and the other properties fall through.
                string name = e.PropertyName;
              if (name == NestingModePropertyName || name == MaximumCountPropertyName)
                {
                    switch (NestingMode)
                    {
                        // Kein Nesting: passt zu keinem Wert in der UI.
                        case LantavoNestMode.NestNone:
                            // NestNone matches neither UI state, so the flag becomes null, which
                            // its setter stores without raising an event.
                            DoTwoUpPrinting = null;
                            break;
                        // Kein 2-Up. Also false.
                        case LantavoNestMode.NestOneUp:
                          DoTwoUpPrinting = false;
                          break;
                        // 2-Up nur bei einer Anzahl von 2.
                        case LantavoNestMode.Nest2Up:
                          // Example: Nest2Up with MaximumCount 2 gives true. Nest2Up with
                          // MaximumCount 4 gives null.
                          DoTwoUpPrinting = (MaximumCount == 2) ? (Boolean?)true : null;
                            break;
                        default:
                            DoTwoUpPrinting = null;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the handler, including those from nested setter calls, are
                // traced and not rethrown to whoever raised the event.
                LantavoTracer.TraceException(ex);
            }
        }

        /// <summary>
        /// Liefert ein leeres, aber nicht null, Object nur aus 'Non-Unitary-Wertten'
        /// </summary>
        public static LantavoUnitaryPrintSetting CreateNonUnitary()
        {
            // Every field gets its sentinel, so AnythingNonUnitary reports true for the result and
            // PrintSetting returns null.
            return new LantavoUnitaryPrintSetting(NonUnitaryNestingMode, NonUnitaryNestingDistance, NonUnitaryMaximumCount, NonUnitarySavePaperCut, NonUnitaryMaximumHeight);
        }

        /// <summary>
        /// Setzt die Werte aus einem anderen Objekt.
        /// </summary>
        public void Update(LantavoNestMode nestingMode, double nestingDistance, int maximumCount, bool? savePaperCut, double maximumHeight)
        {
            // MaximumCount is set before NestingMode, so a handler reacting to the mode change
            // already sees the new count.
            MaximumCount = maximumCount;
            NestingMode = nestingMode;
            NestingDistance = nestingDistance;
            SavePaperCut = savePaperCut;
            MaximumHeight = maximumHeight;
        }

        /// <summary>
        /// Setzt die Werte aus einem anderen Objekt.
        /// </summary>
        public void Update(LantavoUnitaryPrintSetting unitaryPrintSetting)
        {
            if (unitaryPrintSetting == null)
            {
                throw new ArgumentNullException("unitaryPrintSetting");
            }
            Update(unitaryPrintSetting.NestingMode, unitaryPrintSetting.NestingDistance, unitaryPrintSetting.MaximumCount, unitaryPrintSetting.SavePaperCut, unitaryPrintSetting.MaximumHeight);
        }

        /// <summary>
        /// Setzt die Werte aus einem anderen Objekt.
        /// </summary>
        public void Update(LantavoPrintSetting printSetting)
        {
            if (printSetting == null)
            {
                throw new ArgumentNullException("printSetting");
            }
          Update(printSetting.NestingMode, printSetting.NestingDistance, printSetting.MaximumCount, printSetting.SavePaperCut, printSetting.MaximumHeight);
        }

    

        /// <summary>
        /// Gibt es NonUnitary-Werte in diesem Objekt.
        /// </summary>
        public bool AnythingNonUnitary()
        {
            // NestNone alone is enough to mark the object as non-unitary.
            bool erg = (NestingMode == NonUnitaryNestingMode);

            // For NestOneUp only the mode is checked. Example: NestOneUp with MaximumCount -1
            // reports false, while Nest2Up with NestingDistance -1 reports true.
            if (NestingMode != LantavoNestMode.NestOneUp)
            {
                erg = erg || (NestingDistance == NonUnitaryNestingDistance);
                erg = erg || (MaximumCount == NonUnitaryMaximumCount);
                erg = erg || (SavePaperCut == NonUnitarySavePaperCut);
                erg = erg || (MaximumHeight == NonUnitaryMaximumHeight);
            }
            return erg;
        }
        
        /// <summary>
        /// Liefert nur ein PrintSetting, wenn alle Bedingungen erfüllt sind, sonst eben null.
        /// </summary>
        public LantavoPrintSetting PrintSetting()
        {
            // Null tells the caller that at least one field still carries a non-unitary marker.
            if (AnythingNonUnitary())
            {
                return null;
            }
            // SavePaperCut can be null here only in NestOneUp mode, and GetValueOrDefault then
            // turns it into false.
            return new LantavoPrintSetting(){MaximumCount = MaximumCount, NestingMode = NestingMode, NestingDistance = NestingDistance, SavePaperCut = SavePaperCut.GetValueOrDefault(), MaximumHeight = MaximumHeight};
        }
    }
}
