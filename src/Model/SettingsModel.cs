/*
 * Keeps an editable copy of the application's stored settings and tracks whether it has been
 * changed since the last reload or save. Every property setter ignores an equal value and
 * otherwise stores it and sets Modified. LoadSettings fills the properties from
 * Properties.Settings.Default through those setters, SaveSettings writes them back and persists
 * them, and the public Reload and Save wrap these two to manage the flag. Fonts are stored as
 * family name strings and rebuilt as FontFamily objects on load.
 */
using System;
using System.Windows.Media;

namespace FillBlank.Model
{
    internal class SettingsModel: ISettingsModel
    {
        /// <summary>
        /// Backing fields start at their type defaults (null or 0) until LoadSettings runs.
        /// </summary>
        private string _Caption;
        private int _DTop;
        private int _DLeft;
        private int _FTop;
        private int _FLeft;
        private int _BTop;
        private int _BLeft;
        private FontFamily _FntTitle;
        private FontFamily _FntText;
        private FontFamily _FntData;
        private double _FntTitleSize;
        private double _FntTextSize;
        private double _FntDataSize;

        /// <summary>
        /// Loading through the setters leaves Modified true, since each font field starts null and
        /// receives a new FontFamily; only Reload and SaveSettings clear it.
        /// </summary>
        public SettingsModel()
        {
            LoadSettings();
        }

        public string Caption
        {
            get { return _Caption; }
            // Same pattern in every setter: setting Caption to its current text changes nothing
            // and leaves Modified as it was, while a different text sets it.
            set
            {
                if (_Caption == value)
                    return;
                _Caption = value;
                Modified = true;
            }
        }

        public int DTop
        {
            get { return _DTop; }
            set
            {
                if (_DTop == value)
                    return;
                _DTop = value;
                Modified = true;
            }
        }

        public int DLeft
        {
            get { return _DLeft; }
            set
            {
                if (_DLeft == value)
                    return;
                _DLeft = value;
                Modified = true;
            }
        }

        public int FTop
        {
            get { return _FTop; }
            set
            {
                if (_FTop == value)
                    return;
                _FTop = value;
                Modified = true;
            }
        }

        public int FLeft
        {
            get { return _FLeft; }
            set
            {
                if (_FLeft == value)
                    return;
                _FLeft = value;
                Modified = true;
            }
        }

        public int BTop
        {
            get { return _BTop; }
            set
            {
                if (_BTop == value)
                    return;
                _BTop = value;
                Modified = true;
            }
        }
        public int BLeft
        {
            get { return _BLeft; }
            set
            {
                if (_BLeft == value)
                    return;
                _BLeft = value;
                Modified = true;
            }
        }
        public FontFamily FntTitle
        {
            get { return _FntTitle; }
            set
            {
                if (_FntTitle == value)
                    return;
                _FntTitle = value;
                Modified = true;
            }
        }


        public FontFamily FntText
        {
            get
            {
                return _FntText;
            }
            set
            {
                if (_FntText == value)
                    return;
                _FntText = value;
                Modified = true;
            }
        }

        public FontFamily FntData
        {
            get
            {
                return _FntData;
            }
            set
            {
                if (_FntData == value)
                    return;
                _FntData = value;
                Modified = true;
            }
        }

        public double FntTitleSize
        {
            get { return _FntTitleSize; }
            set
            {
                // Sizes compare as doubles, so only an exactly equal size is ignored.
                if (_FntTitleSize == value)
                    return;
                _FntTitleSize = value;
                Modified = true;
            }
        }
        public double FntTextSize
        {
            get { return _FntTextSize; }
            set
            {
                if (_FntTextSize == value)
                    return;
                _FntTextSize = value;
                Modified = true;
            }
        }

        public double FntDataSize
        {
            get { return _FntDataSize; }
            set
            {
                if (_FntDataSize == value)
                    return;
                _FntDataSize = value;
                Modified = true;
            }
        }

        /// <summary>
        /// Set by any changing setter and cleared only by SaveSettings and Reload.
        /// </summary>
        public Boolean Modified { get; private set; }

        private void SaveSettings()
        {
            Properties.Settings.Default.Caption = Caption;
            Properties.Settings.Default.DTop = DTop;
            Properties.Settings.Default.DLeft = DLeft;
            Properties.Settings.Default.FTop = FTop;
            Properties.Settings.Default.FLeft = FLeft;
            Properties.Settings.Default.BTop = BTop;
            Properties.Settings.Default.BLeft = BLeft;

            // Fonts are kept as their Source family names, so each font must be non-null here.
            Properties.Settings.Default.FntTitle = FntTitle.Source;
            Properties.Settings.Default.FntText = FntText.Source;
            Properties.Settings.Default.FntData = FntData.Source;
            Properties.Settings.Default.FntTitleSize = FntTitleSize;
            Properties.Settings.Default.FntTextSize = FntTextSize;
            Properties.Settings.Default.FntDataSize = FntDataSize;

            // One Save call persists all the values copied above; Modified is cleared only after
            // it returns.
            Properties.Settings.Default.Save();
            Modified = false;
        }
        private void LoadSettings()
        {
            // Goes through the public setters, so the loaded values count as changes until
            // Modified is cleared.
            Caption = Properties.Settings.Default.Caption;
            DTop = Properties.Settings.Default.DTop;
            DLeft = Properties.Settings.Default.DLeft;
            FTop = Properties.Settings.Default.FTop;
            FLeft = Properties.Settings.Default.FLeft;
            BTop = Properties.Settings.Default.BTop;
            BLeft = Properties.Settings.Default.BLeft;

            // Each stored family name becomes a new FontFamily object.
            FntTitle = new FontFamily(Properties.Settings.Default.FntTitle);
            FntText = new FontFamily(Properties.Settings.Default.FntText);
            FntData = new FontFamily(Properties.Settings.Default.FntData);
            FntTitleSize = Properties.Settings.Default.FntTitleSize;
            FntTextSize = Properties.Settings.Default.FntTextSize;
            FntDataSize = Properties.Settings.Default.FntDataSize;
        }

        /// <summary>
        /// Discards unsaved edits by rereading the stored values, then clears the flag the setters
        /// just raised.
        /// </summary>
        public void Reload()
        {
            LoadSettings();
            Modified = false;
        }

        public void Save()
        {
            // Does nothing when nothing changed, so Save can be called freely without writing.
            if (Modified)
                SaveSettings();
        }

    }
}
