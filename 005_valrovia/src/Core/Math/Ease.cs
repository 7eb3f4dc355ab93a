namespace VALROVIA.Core.Math
{
    /// <summary>
    /// Easing curves. Several spellings name the same curve (OutQuint and OutQuintic, BackOut and
    /// OutBack, easeOutQuad and OutQuad); Interpolation reads the curve from the name.
    /// </summary>
    public enum Ease
    {
        Linear,
        None,
        linear,
        InQuad,
        OutQuad,
        InOutQuad,
        easeInQuad,
        easeOutQuad,
        easeInOutQuad,
        EaseOut,
        EaseInSquaredIdentity,
        EaseOutSquaredIdentity,
        FAST_SLOW,
        OutCubic,
        OutQuint,
        OutQuintic,
        easeOutSine,
        InExpo,
        OutExpo,
        InOutExpo,
        CircularEaseOut,
        InOutCirc,
        InBack,
        OutBack,
        InOutBack,
        BackOut,
        Back1Out,
        BackEaseInIdentity,
        easeOutBack,
        BACK_IN_OUT,
        OutElastic,
        ElasticOut,
        OSCILLATE,
    }
}
