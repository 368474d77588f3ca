/*
 * Presents a deployed package and its match score for binding. The score becomes a Confidence
 * band, and Chosen holds the user's tick with change notification. Display properties read
 * straight from the wrapped package. OverrideCommandPackageViewModel fixes the score at 0 and
 * makes the install command editable.
 */
using System;
using System.ComponentModel;
using BriveTor.LanroNia.Discovery.Models;

namespace BriveTor.LanroNia.Discovery
{
    public class PackageViewModel : INotifyPropertyChanged
    {
        TokenizedDeployedPackage _model;
        bool _chosen = false;

        int _score = 0;

        internal TokenizedDeployedPackage Model
        {
            get { return _model; }
            set { _model = value; }
        }

        internal PackageViewModel(TokenizedDeployedPackage model, int score)
        {
            _model = model;
            _score = score;
        }

        /// <summary>
        /// Raises PropertyChanged only when the value really changes, so setting the same tick
        /// twice sends one notification.
        /// </summary>
        public bool Chosen
        {
            get { return _chosen; }
            set 
            {
                if (_chosen != value)
                {
                    _chosen = value;
                    NotifyPropertyChanged("Chosen");
                }
            }
        }

        internal int Score
        {
            get { return _score; }
        }

        /// <summary>
        /// Tests the thresholds from highest to lowest, so the first one reached wins. A score of
        /// 48 fails Perfect (70) and Excellent (50) and gives Good (45). Anything below 25,
        /// negatives included, gives None.
        /// </summary>
        public SuggestionConfidenceEnum Confidence
        {
            get
            {
                SuggestionConfidenceEnum confidence = SuggestionConfidenceEnum.Perfect;
                if (Score >= (int)confidence) { return confidence; }
                confidence = SuggestionConfidenceEnum.Excellent;
                if (Score >= (int)confidence) { return confidence; }
                confidence = SuggestionConfidenceEnum.Good;
                if (Score >= (int)confidence) { return confidence; }
                confidence = SuggestionConfidenceEnum.Average;
                if (Score >= (int)confidence) { return confidence; }
                confidence = SuggestionConfidenceEnum.Poor;
                if (Score >= (int)confidence) { return confidence; }
                return SuggestionConfidenceEnum.None;
            }
        }

        public enum SuggestionConfidenceEnum
        {
            Perfect = 70,
            Excellent = 50,
            Good = 45,
            Average = 35,
            Poor = 25,
            None = 0,
        }

        public string Name
        {
            get { return _model.Package.Package; }
        }

        public string Manufacturer
        {
            get { return _model.Package.Manufacturer; }
        }

        public string Version
        {
            get { return _model.Package.Version; }
        }

        public string Installation
        {
            get { return _model.Package.Installation; }
        }

        public string InstallCommand
        {
            get { return _model.Package.Command; }
        }

        /// <summary>
        /// True when the package carries a StickyApplicationId.
        /// </summary>
        public bool Imported
        {
            get { return _model.Package.StickyApplicationId.HasValue; }
        }

        public string Source
        {
            get { return _model.Package.Source; }
        }

        protected void NotifyPropertyChanged(String prop_name)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop_name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

    }

    public class OverrideCommandPackageViewModel : PackageViewModel
    {
        /// <summary>
        /// The score is always 0, so Confidence is always None.
        /// </summary>
        public OverrideCommandPackageViewModel(TokenizedDeployedPackage model) : base(model, 0) { }

        public bool Chosen
        {
            get { return base.Chosen; }
            // Forwards to the base, so the base setter's change check and notification still
            // apply.
            set { base.Chosen = value; }
        }

        public string InstallCommand
        {
            get { return base.InstallCommand; }
            // Unlike the base, this property can be set. The new command is written into the
            // wrapped Package, and the notification fires only when the text differs.
            set
            {
                if (Model.Package.Command != value)
                {
                    Model.Package.Command = value;
                    NotifyPropertyChanged("InstallCommand");
                }
            }
        }

        new private string Name
        {
            get { return String.Empty; }
        }

        new private string Manufacturer
        {
            get { return String.Empty; }
        }

        new private string Version
        {
            get { return String.Empty; }
        }

    }
}
