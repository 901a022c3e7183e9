namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// How the super provider picks between an unrotated and a turned result.
    /// </summary>
    public enum LantavoAutoRotation
    {
        Undefined = 0,
        NoAutorotation = 1,
        NoAutorotationAspectOriented = 2,
        AutorotationCommon = 3,
        AutorotationMediaHeightMinOfTwo = 4,
        Default = 5,

        /// <summary>
        /// Same as <see cref="NoAutorotation"/>.
        /// </summary>
        Off = NoAutorotation
    }
}
