namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Icon shown for a scaling placement preset in lists.
    /// </summary>
    public enum LantavoScalingPlacementPresetIconKey
    {
    }
}
