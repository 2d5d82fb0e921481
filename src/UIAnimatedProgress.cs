/*
 * Draws a progress bar whose fill eases toward the target value instead of jumping, using the
 * foreground widget and a change widget that trails or leads it. Each frame Update eases a
 * separate displayed value for each widget through ForceUpdate, which writes that value into the
 * widget as a fill amount or a draw region. With onlyGrow set, a lower target makes the bar run up
 * to full, wrap to zero and raise overflowFlag. The thumb is placed from the target value, and
 * only on frames after something marks the bar dirty.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIAnimatedProgress : UIProgressBar {

    /// <summary>
    /// Speeds are multiplied by Time.deltaTime to form the Lerp fraction, so at 60 fps a speed of 3
    /// closes about 5% of the remaining gap per frame.
    /// </summary>
    public float barChangeSpeedFast = 3;
    public float barChangeSpeedSlow = 0.8f;

    /// <summary>
    /// This flag prevents the bar from decreasing (it can only grow).
    /// </summary>

    public bool onlyGrow;

    /// <summary>
    /// Developed for animated xp bars.
    /// </summary>

    [HideInInspector]
    public bool overflowFlag;

    /// <summary>
    /// Fill currently drawn by the foreground widget; animatedChangeValue is the same for the
    /// change widget.
    /// </summary>
    private float animatedValue;
    private float animatedChangeValue;
    /// <summary>
    /// While true, the first Update snaps both displayed values to the target with no easing; it is
    /// cleared at the end of that Update.
    /// </summary>
    private bool firstUpdate = true;

    private bool flagNoAnimation = true;
    /// <summary>
    /// Actual Fill bar that appears for a little time (red) when HP decreases 
    /// </summary>
    [HideInInspector]
    [SerializeField]
    protected UIWidget mCH;
    /// <summary>
    /// Change bar sprite. This is a bar that transitions between values, such as red trailing health for a damaged character.
    /// </summary>
    public UIWidget changeWidget
    {
        get
        {
            return mCH;
        }
        set
        {
            if (mCH != value)
            {
                mCH = value;
                // Marking dirty makes the next Update reposition the thumb.
                mIsDirty = true;
            }
        }
    }

    new protected void Start() 
	{
        base.Start();
    }

    private void Update()
    {
        // If the bar is still decreasing...
        if (value != animatedValue || firstUpdate)
        {
            if (Mathf.Abs(value - animatedValue) < 0.005 || firstUpdate)
            {
                flagNoAnimation = true;
            }
            // The foreground eases slowly when rising and fast when falling; with onlyGrow it
            // always uses the slow speed.
            ForceUpdate(mFG, value > animatedValue || onlyGrow ? barChangeSpeedSlow : barChangeSpeedFast, ref animatedValue);
            flagNoAnimation = false;
        }
        // If the bar is updating..
        if (value != animatedChangeValue || firstUpdate)
        {
            if (Mathf.Abs(value - animatedChangeValue) < 0.005 || firstUpdate)
            {
                flagNoAnimation = true;
            }
            // The change widget takes the opposite speed, chosen against the foreground's
            // just-updated value. Example: the target falls from 1 to 0.5, so the foreground drops
            // at the fast speed while this widget trails at the slow one.
            ForceUpdate(mCH, value > animatedValue || onlyGrow ? barChangeSpeedFast : barChangeSpeedSlow, ref animatedChangeValue);
            flagNoAnimation = false;
        }
        // The thumb follows the target value, not the animated fill.
        if (mIsDirty)
        {
            ForceUpdateThumb();
            mIsDirty = false;
        }
        firstUpdate = false;
    }
    /// <summary>
    /// Update the widget(s) and the progress bars' other components.
    /// </summary>

    public virtual void ForceUpdate(UIWidget wgt, float animationSpeed, ref float currentValue)
    {
        if (wgt != null)
        {
            // The first frame, and edit mode outside play, show the target at once, so the editor
            // preview never lags.
            if (firstUpdate || (Application.isEditor && !Application.isPlaying))
            {
                currentValue = value;
            }
            else if (onlyGrow && value < currentValue)
            {
                // With onlyGrow a lower target is reached by running past full, aiming at value +
                // 1. Example: at 0.8 with target 0.2 it eases toward 1.2; once at or above 0.995
                // it resets to 0, and later frames ease normally up to 0.2.
                currentValue = Mathf.Lerp(currentValue, value + 1.0f, Time.deltaTime * animationSpeed);
                //for the xp bar 
                if (currentValue >= 0.995f)
                {
                    currentValue = 0;
                    // Only the foreground reports the wrap; this class never clears overflowFlag.
                    if (wgt == mFG)
                    {
                        overflowFlag = true;
                    }
                }
            }
            else
            {

                // Mathf.Lerp clamps its fraction to 1, so a long frame snaps to the target rather
                // than overshooting.
                currentValue = Mathf.Lerp(currentValue, value, Time.deltaTime * animationSpeed);
            }

            UIBasicSprite bs = wgt as UIBasicSprite;

            if (isHorizontal)
            {
                if (bs != null && bs.type == UIBasicSprite.Type.Filled)
                {
                    // Radial fills keep their direction; only linear fills are forced to match the
                    // bar's orientation and inversion.
                    if (bs.fillDirection == UIBasicSprite.FillDirection.Horizontal ||
                        bs.fillDirection == UIBasicSprite.FillDirection.Vertical)
                    {
                        bs.fillDirection = UIBasicSprite.FillDirection.Horizontal;
                        bs.invert = isInverted;
                    }
                    bs.fillAmount = currentValue;
                }
                else
                {
                    // Widgets that are not Filled sprites are clipped by drawRegion in 0 to 1
                    // widget space; an inverted bar keeps its right end.
                    wgt.drawRegion = isInverted ? new Vector4(1f - currentValue, 0f, 1f, 1f) : new Vector4(0f, 0f, currentValue, 1f);
                    // An almost empty widget is hidden rather than drawn as a sliver.
                    wgt.enabled = currentValue > 0.001f;
                }
            }
            else
            {
                if (bs != null && bs.type == UIBasicSprite.Type.Filled)
                {
                    if (bs.fillDirection == UIBasicSprite.FillDirection.Horizontal ||
                        bs.fillDirection == UIBasicSprite.FillDirection.Vertical)
                    {
                        bs.fillDirection = UIBasicSprite.FillDirection.Vertical;
                        bs.invert = isInverted;
                    }
                    bs.fillAmount = currentValue;
                }
                else
                {
                    // Same as the horizontal case on the y axis; an inverted bar keeps its top
                    // end.
                    wgt.drawRegion = isInverted ? new Vector4(0f, 1f - currentValue, 1f, 1f) : new Vector4(0f, 0f, 1f, currentValue);
                    wgt.enabled = currentValue > 0.001f;
                }
            }
        }
    }

    public virtual void ForceUpdateThumb()
    {
        if (thumb != null)
        {
            // Measures against the foreground when present, otherwise the background; with neither
            // the thumb is left where it is.
            if (mFG != null || mBG != null)
            {
                var corners = (mFG != null) ? mFG.localCorners : mBG.localCorners;
                var border = (mFG != null) ? mFG.border : mBG.border;

                // Pulls the corners in by the border (x left, y bottom, z right, w top), treating
                // the corners as bottom-left, top-left, top-right and bottom-right, so the thumb
                // travels inside the border.
                corners[0].x += border.x;
                corners[1].x += border.x;
                corners[2].x -= border.z;
                corners[3].x -= border.z;

                corners[0].y += border.y;
                corners[1].y -= border.w;
                corners[2].y -= border.w;
                corners[3].y += border.y;

                var t = (mFG != null) ? mFG.cachedTransform : mBG.cachedTransform;
                for (int i = 0; i < 4; ++i) corners[i] = t.TransformPoint(corners[i]);

                if (isHorizontal)
                {
                    // The thumb runs between the midpoints of the left and right edges in world
                    // space. Example: value 0.25 places it a quarter of the way from the left, or
                    // from the right when inverted.
                    var a = Vector3.Lerp(corners[0], corners[1], 0.5f);
                    var b = Vector3.Lerp(corners[2], corners[3], 0.5f);
                    SetThumbPosition(Vector3.Lerp(a, b, isInverted ? 1f - value : value));
                }
                else
                {
                    // Vertical bars use the midpoints of the bottom and top edges instead.
                    var a = Vector3.Lerp(corners[0], corners[3], 0.5f);
                    var b = Vector3.Lerp(corners[1], corners[2], 0.5f);
                    SetThumbPosition(Vector3.Lerp(a, b, isInverted ? 1f - value : value));
                }
            }
        }
    }
}
