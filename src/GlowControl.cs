using UnityEngine;


public class GlowControl : MonoBehaviour {
    public enum GlowMode
    {
        CONST,
        SPULSE,
        FPULSE,
        FLASH,
        DFLASH
    }

    public GlowMode mode;

    // props for those glow modes.
    public float baseIntensity;
    public float pulseRadius;
    public Renderer[] glowObjects;
    public Color[] glowColors;

    // intermediate use to store materials of glowObjects when awake (i.e. initialized).
    private Material[] mats;

    public float currIntensity; //for debugging purposes.

    //for color transition
    private int prevColor;
    private int tgtColor;
    private float colorLerp;

    // used to determine how to transit from current intensity to target intensity.
    private float tgtIntensity;
    private float flashIntensity;
    private int flashesLeft;
    private float followSpeed;
    // used by pulse modes to encode the angle in a cycle the pulse is currently at.
    private float pulseAngle;
    // used by flash modes to determine the direction of movement from base intensity to flash intensity.
    private bool uphill;


    // Use this for initialization
    void Start () {

        mats = new Material[glowObjects.Length];
        int i = 0;
        foreach (Renderer r in glowObjects)
        {
            mats[i] = r.material;
            i++;
        }
        currIntensity = 0.0f;
        // At -pi/2 the sine is -1, so a pulse starts from its lowest intensity.
        pulseAngle = -Mathf.PI / 2; //start at -pi/2
        prevColor = 0;
        tgtColor = 0;
        colorLerp = 1f;
    }

    // Update is called once per frame
    void Update () 
    {
        // To make this work, at any point during the mode changes such that we need to refer to previous intensity
        // (i.e. CONST => FLASH, CONST => DFLASH), we MUST set up pulseAngle accordingly.
        switch (mode)
        {
            case GlowMode.CONST:
                // make sure the object to be assigned CONST glow mode has other slots of followSpeed set low.
                // following a value only 10 units more than the previous one would usually suffice.
                followSpeed = 10f; 
                tgtIntensity = baseIntensity;
                break;

            case GlowMode.SPULSE:
                followSpeed = 1000f; // followSpeed used to get from mid point last onto curve.
                // SPULSE does one full cycle per second, FPULSE two.
                pulseAngle = pulseAngle + (2 * Mathf.PI) * Time.deltaTime; // pulseAngle bumped by one fraction
                // careful not to overshoot the max angle.
                if (pulseAngle > 2 * Mathf.PI)
                    pulseAngle -= 2 * Mathf.PI;
                tgtIntensity = baseIntensity + pulseRadius * (Mathf.Sin(pulseAngle));
                break;

            case GlowMode.FPULSE:
                // same as above, but bump pulseAngle by 2 fraction instead.
                followSpeed = 1000f;
                pulseAngle = pulseAngle + (2 * Mathf.PI) * Time.deltaTime * 2;
                if (pulseAngle > 2 * Mathf.PI)
                    pulseAngle -= 2 * Mathf.PI;
                tgtIntensity = baseIntensity + pulseRadius * (Mathf.Sin(pulseAngle));
                break;

            case GlowMode.FLASH:
                // the speed is governed by the magnitude of the flash.
                followSpeed = (flashIntensity - baseIntensity) * 20;
                if (uphill)
                {
                    tgtIntensity = flashIntensity;
                    // Exact float comparison works because the follow step below snaps
                    // currIntensity onto the target once within one step.
                    if (currIntensity == flashIntensity)
                        uphill = false;
                } 
                else
                {
                    tgtIntensity = baseIntensity;
                    if (currIntensity == baseIntensity)
                    {
                        // flash() stores numFlashes - 1, so flash(3, ...) produces three flashes
                        // before going back to CONST.
                        if (flashesLeft <= 0)
                            mode = GlowMode.CONST;
                        else
                        {
                            --flashesLeft;
                            uphill = true;
                        }
                    }
                }
                break;

            case GlowMode.DFLASH:
                // calculates DFLASH ans FLASH as though the "base intensity" makes a single flash,
                // and FLASH is composed of multiple, separated full cycles of DFLASH motions.
                if (uphill)
                {
                    // Rises eight times faster than it falls (40 against 5), a sharp spike with a
                    // slow fade.
                    followSpeed = (flashIntensity - baseIntensity) * 40;
                    tgtIntensity = flashIntensity;
                    if (currIntensity == flashIntensity)
                        uphill = false;
                }
                else
                {
                    followSpeed = (flashIntensity - baseIntensity) * 5;
                    tgtIntensity = baseIntensity;
                    if (currIntensity == baseIntensity)
                        mode = GlowMode.CONST;
                }
                break;

        }

        // the next several statements are universal for all cases,
        // which allows clearer changes inside the cases above.

        // Updating currIntensity...

        // Either finish the current iteration exactly on the target,
        if (Mathf.Abs(currIntensity - tgtIntensity) < followSpeed * Time.deltaTime)
            currIntensity = tgtIntensity;
        // or nudge the current intesity toward the target intensity.
        else
            currIntensity += (currIntensity < tgtIntensity ? 1f : -1f) * followSpeed * Time.deltaTime;

        // 0.08f corrsponds to a color change duration of 12 frames.
        // Lerp() clamps at the end of colorLerp
        if (colorLerp < 1f)
            colorLerp = Mathf.Min(1f, colorLerp + 0.08f);

        // Intensity is converted with LinearToGammaSpace before scaling the colour, so the numbers
        // are set in linear terms.
        Color finalColor = Color.Lerp(glowColors[prevColor], glowColors[tgtColor], colorLerp) * Mathf.LinearToGammaSpace(currIntensity);
        // Set the glow color and intensity of each of the materials. 
        foreach (Material m in mats)
        {
            m.SetColor("_EmissionColor", finalColor);
        }
	}

    // Here comes the user interface---the public methods
    public void changeColor(int colorIndex)
    {
        // Negative indices are not rejected here and would fail when read in Update.
        if (colorIndex < glowColors.Length)
        {
            // The blend starts over from the colour being targeted, not from the colour shown
            // partway through a blend.
            colorLerp = 0f;
            prevColor = tgtColor;
            tgtColor = colorIndex;
        }
    }

    // changes mode to CONST and sets the target intensity to the passed in value.
    public void constIntensity(float intensity)
    {
        mode = GlowMode.CONST;
        baseIntensity = intensity;
    }

    // Check whether the current intensity falls in between max and min intensities and set pulseAngle
    // such that it transits to min or max intensity naturally.

    // Unless minIntensity is set positive, the default value is to change the mode without changing target intensity
    public void slowPulse(float maxIntensity, float minIntensity = -5f)
    {
        mode = GlowMode.SPULSE;
        // Any non-positive minimum means "keep the current base intensity as the low end", so 0
        // can't be passed as a real minimum.
        if (minIntensity <= 0)
            minIntensity = baseIntensity;

        // For max 10 and min 1 the pulse is centred on 5.5 with radius 4.5.
        pulseRadius = (maxIntensity - minIntensity) / 2;
        baseIntensity = (maxIntensity + minIntensity) / 2;
        
        pulseAngle = -Mathf.PI / 2;

        // If the current intensity is within range, the angle is set so the sine curve passes
        // through it and the pulse continues without a jump.
        if (currIntensity >= minIntensity && currIntensity <= maxIntensity)
        {
            pulseAngle = Mathf.Asin((currIntensity - baseIntensity) / pulseRadius);
        }
    }

    public void fastPulse(float maxIntensity, float minIntensity = -5f)
    {
        mode = GlowMode.FPULSE;
        if (minIntensity <= 0)
            minIntensity = baseIntensity;

        pulseRadius = (maxIntensity - minIntensity) / 2;
        baseIntensity = (maxIntensity + minIntensity) / 2;


        pulseAngle = -Mathf.PI / 2;

        if (currIntensity >= minIntensity && currIntensity <= maxIntensity)
        {
            pulseAngle = Mathf.Asin((currIntensity - baseIntensity) / pulseRadius);
        }
    }

    public void flash(int numFlashes, float maxIntensity, float minIntensity = -5f)
    {
        mode = GlowMode.FLASH;
        // Here the test is >= 0, so 0 is accepted as a base intensity, unlike in the pulse
        // methods.
        if (minIntensity >= 0)
            baseIntensity = minIntensity;

        flashIntensity = maxIntensity;
        flashesLeft = numFlashes - 1;
        uphill = true;
    }

    public void direFlash(float maxIntensity, float minIntensity = -5f)
    {
        mode = GlowMode.DFLASH;
        if (minIntensity >= 0)
            baseIntensity = minIntensity;

        flashIntensity = maxIntensity;
        uphill = true;
    }


    // Demoing functions to suit testing purposes.
    public void demoPulse()
    {
        slowPulse(10f, 1);
    }

    public void demoFlash()
    {
        flash(3, 20f); // same as calling flash(3, 20f, default_baseAmount_here) 
    }

    public void demoDFlash()
    {
        direFlash(50f);
    }
}
