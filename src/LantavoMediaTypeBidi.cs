namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The media type of a loaded media as reported by the printer, and whether the user may change it.
    /// </summary>
    public class LantavoMediaTypeBidi : LantavoMediaType
    {
        private LantavoUpdateMode _updateMode;

        public LantavoUpdateMode UpdateMode
        {
            get { return _updateMode; }
            set
            {
                if (_updateMode != value)
                {
                    _updateMode = value;
                    RaisePropertyChanged("UpdateMode");
                }
            }
        }
    }
}
