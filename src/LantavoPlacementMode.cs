namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// How the placement page is built around the scaling page.
    /// </summary>
    public enum LantavoPlacementMode
    {
        UNDEFINED = 0,

        /// <summary>
        /// The placement page is the scaling page, placed across the roll by the roll anchor.
        /// </summary>
        AlignedOnScalingPage = 1,

        /// <summary>
        /// A page of a given size, with the content placed by the page anchor.
        /// </summary>
        CustomizedPlacementPage = 2,

        /// <summary>
        /// The scaling page plus a border on each side.
        /// </summary>
        AddBorder = 3,
        CenterRollIfNecessary = 4,

        /// <summary>
        /// The values of a multi-selection differ.
        /// </summary>
        NonUnitary = 5,

        /// <summary>
        /// Same as <see cref="AlignedOnScalingPage"/>.
        /// </summary>
        STANDARD = AlignedOnScalingPage,
        Roll = AlignedOnScalingPage,
        AnchorToRoll = AlignedOnScalingPage,
        Overall = AlignedOnScalingPage,
        POSA_PROJECTMODE_ASIS = AlignedOnScalingPage,

        /// <summary>
        /// Same as <see cref="CustomizedPlacementPage"/>.
        /// </summary>
        ADVANCED = CustomizedPlacementPage,
        PlaceInsteadOfPage = CustomizedPlacementPage,
        Page = CustomizedPlacementPage,
        AnchorToPage = CustomizedPlacementPage,
        Factor = CustomizedPlacementPage,

        /// <summary>
        /// Same as <see cref="AddBorder"/>.
        /// </summary>
        ADAPTIVE = AddBorder,
        Free = AddBorder,
        Fixed = AddBorder
    }
}
