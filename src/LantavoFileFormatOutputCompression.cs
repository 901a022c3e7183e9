/*
 * Describes an output compression setting as a compression method, an optional integer Value and a
 * ConfirmOnSubmission flag, raising PropertyChanged when any of them changes. UpdateFrom,
 * UpdateConfirmOnSubmissionValuesFrom and Reset copy or clear Value depending on that flag.
 * ContentEquals treats Value as meaningful only for JPEG, ZIP and JPEG2000 and lets the flag relax
 * the comparison, while ValueEquals compares all three properties strictly.
 */
namespace De.Lantavo.Common.Model {
  using System;
  using System.ComponentModel;
  using System.Globalization;

  using System.Runtime.Serialization;
  #region LANTAVO

  using De.Lantavo.Common;

  #endregion // LANTAVO
  #region T4Reference

  #endregion // T4Reference

  #region T4RawSource


  #endregion // T4RawSource





  /// <summary>
  /// LantavoFileFormatOutputCompression
  ///
  /// </summary>
  [DataContract(IsReference=true)]
  #region Class
  #endregion // Class

  public class LantavoFileFormatOutputCompression : INotifyPropertyChanged, ILantavoConfirmOnSubmission, ILantavoValueEquatable<LantavoFileFormatOutputCompression>, ILantavoValueEqualizable<LantavoFileFormatOutputCompression>
  {
    #region Constructors


    #endregion

    /// <summary>
    /// With no constructor body, a new instance starts with the enum's default Method, a null Value
    /// and ConfirmOnSubmission false.
    /// </summary>
    private LantavoFileCompressionMethod _method;
    private int? _value;
    private bool _confirmOnSubmission;

    /// <inheritdoc />
    public void UpdateFrom(LantavoFileFormatOutputCompression other, bool fixedPropertiesOnly)
    {
      if (other == null) throw new ArgumentNullException("other");

      Method = other.Method;

      // Value is kept only when fixedPropertiesOnly is true and the other side confirms on
      // submission; for example, an other Value of 75 with the flag set leaves this Value
      // unchanged under fixedPropertiesOnly, but is copied when fixedPropertiesOnly is false.
      if (!other.ConfirmOnSubmission || !fixedPropertiesOnly)
        Value = other.Value;

      // The flag is copied last and always, whichever branch was taken for Value.
      ConfirmOnSubmission = other.ConfirmOnSubmission;
    }

    /// <inheritdoc />
    public void UpdateConfirmOnSubmissionValuesFrom(LantavoFileFormatOutputCompression other)
    {
      if (other == null) throw new ArgumentNullException("other");

      // Only a confirming source supplies Value; Method and the flag stay as they are.
      if (other.ConfirmOnSubmission)
        Value = other.Value;
    }

    /// <inheritdoc />
    public bool ContentEquals(LantavoFileFormatOutputCompression other, ConfirmOnSubmissionHandling confirmOnSubmissionHandling)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(other, this))
      {
        return true;
      }

      if (other.GetType() != GetType())
      {
        return false;
      }

      if (Method != other.Method)
      {
        return false;
      }
      // Method is already known to match here; for the five methods below Value takes no part, so
      // LZW with Value 5 equals LZW with null.
      switch (Method)
      {
        case LantavoFileCompressionMethod.None:
        case LantavoFileCompressionMethod.LZW:
        case LantavoFileCompressionMethod.PackBits:
        case LantavoFileCompressionMethod.CCITTFax3:
        case LantavoFileCompressionMethod.CCITTFax4:
          return true;
        case LantavoFileCompressionMethod.JPEG:
        case LantavoFileCompressionMethod.ZIP:
        case LantavoFileCompressionMethod.JPEG2000:
          switch (confirmOnSubmissionHandling)
          {
            case ConfirmOnSubmissionHandling.AlwaysBaseOnValues:
                return Value == other.Value;
            // Differing values still count as equal when either side confirms on submission. For
            // example, Value 80 and 90 are unequal only if neither ConfirmOnSubmission flag is true.
            case ConfirmOnSubmissionHandling.BaseOnValuesUnlessOneIsConfirmed:
                return Value == other.Value || (ConfirmOnSubmission || other.ConfirmOnSubmission);
            case ConfirmOnSubmissionHandling.IncludeProperty:
                return Value == other.Value && ConfirmOnSubmission == other.ConfirmOnSubmission;
            default:
              throw new InvalidOperationException(LantavoNewToolsPortable.ExceptionFormat("{0} not an expected value for {1}", confirmOnSubmissionHandling, nameof(confirmOnSubmissionHandling)));
          }
        default:
          // Any Method outside the eight listed above throws instead of returning a result.
          throw new InvalidOperationException(LantavoNewToolsPortable.ExceptionFormat("{0} not an expected value for {1}", Method, nameof(Method)));
      }
    }

    /// <inheritdoc />
    public void Reset()
    {
      // Method is left as is; only Value and the flag go back to null and false.
      Value = default(int?);
      ConfirmOnSubmission = default(bool);
    }

    public override string ToString()
    {
      // Uses the same grouping as ContentEquals, but any other Method, including ones
      // ContentEquals rejects, prints Value and the flag, with <null> for a missing Value.
      switch (Method)
      {
        case LantavoFileCompressionMethod.None:
        case LantavoFileCompressionMethod.LZW:
        case LantavoFileCompressionMethod.PackBits:
        case LantavoFileCompressionMethod.CCITTFax3:
        case LantavoFileCompressionMethod.CCITTFax4:
          return string.Format(CultureInfo.InvariantCulture, "Method={0}", Method);
        default:
          return Value == null ? string.Format(CultureInfo.InvariantCulture, "Method={0}, Value=<null>, ConfirmOnSubmission={1}", Method, ConfirmOnSubmission) : string.Format(CultureInfo.InvariantCulture, "Method={0}, Value={1}, ConfirmOnSubmission={2}", Method, Value.Value, ConfirmOnSubmission);
      }
    }

    [DataMember]
    public LantavoFileCompressionMethod Method
    {
      get
      {
        return _method;
      }
      set
      {
        if (_method == value)
        {
          return;  
        }
        _method = value;
        RaisePropertyChanged("Method");
      }
    }

    [DataMember]
    public int? Value
    {
      get
      {
        return _value;
      }
      set
      {
        if (_value == value)
        {
          return;  
        }
        _value = value;
        RaisePropertyChanged("Value");
      }
    }

    [DataMember]
    public bool ConfirmOnSubmission
    {
      get
      {
        return _confirmOnSubmission;
      }
      set
      {
        if (_confirmOnSubmission == value)
        {
          return;  
        }
        _confirmOnSubmission = value;
        RaisePropertyChanged("ConfirmOnSubmission");
      }
    }


    #region Equality

    /// <inheritdoc />
    public virtual bool ValueEquals(LantavoFileFormatOutputCompression other, bool ignoreId)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(other, this))
      {
        return true;
      }

      if (other.GetType() != GetType())
      {
        return false;
      }

      // Unlike ContentEquals, every property is compared regardless of Method and ignoreId has no
      // effect, so LZW with Value 5 and LZW with null are unequal here.
      if (Method != other.Method)
      {
        return false;
      }

      if (Value != other.Value)
      {
        return false;
      }

      if (ConfirmOnSubmission != other.ConfirmOnSubmission)
      {
        return false;
      }
      return true;
    }

    /// <inheritdoc />
    public void ValueEqualizeTo(LantavoFileFormatOutputCompression other, Action<object> actionWhenRemoved)
    {
      if (other == null) throw new ArgumentNullException("other");

      // All three properties are copied unconditionally, unlike UpdateFrom, which can keep the
      // current Value.
      Method = other.Method;

      Value = other.Value;

      ConfirmOnSubmission = other.ConfirmOnSubmission;
    }

    #endregion


    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    protected void RaisePropertyChanged(string propertyName)
    {
      LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
  }
}
