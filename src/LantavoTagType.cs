namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Kind of a tag or list entry; tells how an identifier's tag id is read.
    /// </summary>
    public enum LantavoTagType
    {
        /// <summary>
        /// No tag: a real media or print mode, identified by its own ids.
        /// </summary>
        Undefined,

        /// <summary>
        /// Default of a media info subset that was not made from a media info.
        /// </summary>
        Media,
        SystemTag,
        UserTag,
        MediaType,
        FONT,
        ScalingPlacement,
        PluginPreset,
        IMAGE,

        /// <summary>
        /// Same as <see cref="Undefined"/>: a media identified by its substance ids.
        /// </summary>
        BySubstance = Undefined,

        /// <summary>
        /// Same as <see cref="Undefined"/>.
        /// </summary>
        None = Undefined,

        /// <summary>
        /// Same as <see cref="Undefined"/>: the tag is not part of a print mode identifier.
        /// </summary>
        NonUnitary = Undefined,

        /// <summary>
        /// Same as <see cref="Undefined"/>.
        /// </summary>
        Unknown = Undefined,

        /// <summary>
        /// Same as <see cref="SystemTag"/>.
        /// </summary>
        System = SystemTag,

        /// <summary>
        /// Same as <see cref="UserTag"/>.
        /// </summary>
        User = UserTag
    }
}
