namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// How a wide image is split into horizontal panels. Undefined splits nothing.
    /// </summary>
    public enum LantavoPanelMode
    {
        Undefined = 0,
        HorizontalFullWidth = 1,
        ByCountAndHorizontalOverlap = 2,
        ByPanelWidthAndHorizontalOverlap = 3,
        AutomaticHorizontal = 4,
        AutomaticVertical = 5,

        /// <summary>
        /// The values of a multi-selection differ.
        /// </summary>
        UseDefault = 6,

        /// <summary>
        /// Same as <see cref="Undefined"/>: no panels.
        /// </summary>
        Off = Undefined,
        ASIS_HORIZPANEL_NONE = Undefined,
        StripMode = Undefined,

        /// <summary>
        /// Same as <see cref="ByCountAndHorizontalOverlap"/>.
        /// </summary>
        SpecifyHorizontalCount = ByCountAndHorizontalOverlap,

        /// <summary>
        /// Same as <see cref="ByPanelWidthAndHorizontalOverlap"/>.
        /// </summary>
        SpecifyPanelWidth = ByPanelWidthAndHorizontalOverlap,

        /// <summary>
        /// Same as <see cref="AutomaticHorizontal"/>.
        /// </summary>
        UsePanelWidthAndCenters = AutomaticHorizontal,

        /// <summary>
        /// Same as <see cref="AutomaticVertical"/>.
        /// </summary>
        UsePanelWidthAndOverlap = AutomaticVertical,

        /// <summary>
        /// Same as <see cref="UseDefault"/>.
        /// </summary>
        NONE = UseDefault
    }
}
