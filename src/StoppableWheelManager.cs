/*
 * Builds a prize wheel with one wedge per value and animates a spin that lands on a chosen wedge.
 * Wedge colors come from presets whose thresholds are rewritten from the values on every update,
 * so each preset covers a slice of the values in descending order. Initialize must run first: it
 * creates the wedges, lays them out, colors them and turns the grid to the last wedge in the top
 * preset; UpdateData, Spin and Stop all index the wedges it made. Spin starts an endless linear
 * rotation and a looping sound. Stop replaces it with a chained slowdown and punch, raising
 * onStartWindup at once, onSpinComplete when the slowdown ends and onPunchComplete when the punch
 * ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoppableWheelManager : MonoBehaviour {

    [SerializeField]
    WedgeColorRangePreset[] wedgeColorRangePresetList;

    [SerializeField]
    UIRadialGrid radialGrid;

    [SerializeField]
    GameObject wedgeObject;

    [SerializeField]
    GameObject wedgeHighlight;

    GoTweenChain tweenChain;

    /// <summary>
    /// Full turns added to the endless spin's target angle.
    /// </summary>
    [SerializeField]
    int extraSpinRotations = 500000;

    /// <summary>
    /// Full turns added before the target angle, so the slowdown still turns the wheel several
    /// times before landing on the wedge.
    /// </summary>
    [SerializeField]
    int extraStopRotations = 5;

    [SerializeField]
    GoEaseType spinSlowDownType = GoEaseType.CubicOut;

    [SerializeField]
    float spinDuration = 6f;

    [SerializeField]
    GoEaseType spinStopType = GoEaseType.Punch;

    /// <summary>
    /// Degrees of relative Z rotation that the punch applies after the slowdown.
    /// </summary>
    [SerializeField]
    float stopForce = 2f;

    [SerializeField]
    float spinStopDuration = .75f;

    [SerializeField]
    AudioClip wheelSpinSound;

    [SerializeField]
    AudioClip wheelStopSound;

    [SerializeField]
    AudioClip wheelWinSound;

    AudioSource wheelAudioSource;

    bool isSpinning = false;

    decimal[] wedgeValues;

    List<WheelWedgeData> wedgeDataList = new List<WheelWedgeData>();

    public System.Action onStartWindup = delegate { };

    public System.Action onWindupComplete = delegate { };

    public System.Action onSpinComplete = delegate { };

    public System.Action onPunchComplete = delegate { };

    [System.Serializable]
    public class WedgeColorRangePreset
    {
        /// <summary>
        /// Threshold rewritten by InitializeWedgeColorPresets; a wedge takes the highest-index
        /// preset whose value is at least its own.
        /// </summary>
        public decimal value;
        public string uniqueName = string.Empty;
        public Color textColor = Color.white;
        public Color effectColor = Color.white;
        public Color wedgeColor = Color.white;
        public Color frameColor = Color.white;
    }

    public void Initialize(decimal[] wedgeData, string textFormat = "")
    {
        wedgeValues = wedgeData;
        for (int i = 0; i < wedgeData.Length; i++)
        {
            WheelWedgeData wwd = NGUITools.AddChild(radialGrid.gameObject, wedgeObject).GetComponent<WheelWedgeData>();
            wedgeDataList.Add(wwd);
        }
        radialGrid.Reposition();

        int zeroIndex = UpdateWheelWedges(wedgeData, textFormat);

        radialGrid.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, wedgeDataList[zeroIndex].angle));

        wedgeHighlight.SetActive(false);
    }

    public void UpdateData(decimal[] wedgeData, string textFormat = "")
    {
        // Only recolors and relabels the existing wedges; a different count is ignored because
        // wedges are created only in Initialize.
        if (wedgeData.Length != wedgeDataList.Count)
        {
            return;
        }

        UpdateWheelWedges(wedgeData, textFormat);
    }

    public void Spin(int index)
    {
        isSpinning = true;
        wedgeHighlight.SetActive(false);
        // setIterations(-1) repeats the tween without end; only Stop's killAllTweensWithTarget
        // ends it.
        GoTweenConfig spinConfigZero = new GoTweenConfig().localEulerAngles(new Vector3(0f, 0f, (360f * extraSpinRotations) + wedgeDataList[index].angle))
                                                         .setEaseType(GoEaseType.Linear)
                                                         .setIterations(-1);
        GoTween spinZero = Go.to(radialGrid.gameObject.transform, spinDuration, spinConfigZero);

        // The looping source is kept so StopWheelSound can stop it.
        wheelAudioSource = SoundManager.PlaySFX(wheelSpinSound, true, 0, float.MaxValue, float.MaxValue, new Vector3());
    }

    public void Stop(int index)
    {
        // The endless spin must be killed first, or it would keep driving the same rotation as the
        // chain.
        Go.killAllTweensWithTarget(radialGrid.gameObject.transform);

        tweenChain = new GoTweenChain();

        GoTweenConfig spinSlowConfig = new GoTweenConfig().localEulerAngles(new Vector3(0f, 0f, (360f * extraStopRotations) + wedgeDataList[index].angle))
                                                           .setEaseType(spinSlowDownType)
                                                           .onComplete(delegate (AbstractGoTween spinComplete)
                                                                {
                                                                    OnSpinComplete();
                                                                });

        // The true flag makes the punch relative to where the slowdown left the wheel.
        GoTweenConfig spinStopConfig = new GoTweenConfig().localEulerAngles(new Vector3(0f, 0f, stopForce), true)
                                                          .setEaseType(spinStopType)
                                                          .onComplete(delegate (AbstractGoTween punchComplete)
                                                                {
                                                                     OnPunchComplete(wedgeDataList[index].angle);
                                                                });

        // With the defaults, the slowdown takes 3 seconds and the punch 0.75 seconds.
        GoTween spinSlow = new GoTween(radialGrid.gameObject.transform, spinDuration / 2, spinSlowConfig);

        GoTween spinStop = new GoTween(radialGrid.gameObject.transform, spinStopDuration, spinStopConfig);

        tweenChain.append(spinSlow).append(spinStop);
        tweenChain.autoRemoveOnComplete = true;
        tweenChain.play();

        onStartWindup();
    }

    void OnSpinComplete()
    {
        StopWheelSound();
        onSpinComplete();
    }

    void OnPunchComplete(float angle)
    {
        wedgeHighlight.SetActive(true);
        isSpinning = false;
        // Snapping to the wedge angle clears any offset the punch leaves.
        radialGrid.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
        onPunchComplete();
    }

    void StopWheelSound()
    {
        if (wheelAudioSource)
        {
            SoundManager.StopSFXObject(wheelAudioSource);
        }
        SoundManager.PlaySFX(wheelStopSound, false, 0, float.MaxValue, float.MaxValue, new Vector3());
        SoundManager.PlaySFX(wheelWinSound, false, .3f, float.MaxValue, float.MaxValue, new Vector3());
    }

    int UpdateWheelWedges(decimal[] wedgeData, string textFormat)
    {
        InitializeWedgeColorPresets(wedgeData);

        int zeroIndex = 0;
        for (int i = 0; i < wedgeData.Length; i++)
        {
            // Key 0 is the top preset; the last wedge in it becomes the returned index.
            int key = GetColorPresetIndexFromValue(wedgeData[i]);

            if (key == 0)
            {
                zeroIndex = i;
            }

            // Turns the wedge's placed Z rotation into a label angle kept above -1: z 0 gives 90,
            // z 180 gives -90 and then 270, z 91 gives -1 and then 359.
            float sliceEulerAngle = 90f - wedgeDataList[i].gameObject.transform.localRotation.eulerAngles.z;

            if (sliceEulerAngle <= -1f)
            {
                sliceEulerAngle += 360f;
            }

            // A non-empty textFormat passes the value as a float together with the preset's
            // uniqueName; an empty one passes the text from MetricSystem.Abbreviate instead.
            if (textFormat != string.Empty)
            {
                wedgeDataList[i].SetWedge(float.Parse(wedgeData[i].ToString()), wedgeColorRangePresetList[key].uniqueName, wedgeColorRangePresetList[key].textColor, wedgeColorRangePresetList[key].effectColor, wedgeColorRangePresetList[key].wedgeColor, wedgeColorRangePresetList[key].frameColor, sliceEulerAngle, wedgeDataList[i].gameObject.transform.localRotation.eulerAngles.z, textFormat);
            }
            else
            {
                WheelWedgeData.WheelWedgeSetup wwsu = new WheelWedgeData.WheelWedgeSetup(MetricSystem.Abbreviate(wedgeData[i], 4, false, false, new decimal(1000)), wedgeColorRangePresetList[key].textColor, wedgeColorRangePresetList[key].effectColor, wedgeColorRangePresetList[key].wedgeColor, wedgeColorRangePresetList[key].frameColor, sliceEulerAngle, wedgeDataList[i].gameObject.transform.localRotation.eulerAngles.z);
                wedgeDataList[i].SetWedge(wwsu);
            }
        }

        return zeroIndex;
    }

    int GetColorPresetIndexFromValue(decimal val)
    {
        // Thresholds fall as the index rises, so searching from the last preset finds the highest
        // index whose threshold still covers the value.
        for (int i = (wedgeColorRangePresetList.Length - 1); i >= 0; i--)
        {
            if (val <= wedgeColorRangePresetList[i].value)
            {
                return i;
            }
        }
        return -1;
    }

    void InitializeWedgeColorPresets(decimal[] wedgeData)
    {
        // Get a collection copy of wedge values
        List<decimal> sortedWedgeList = new List<decimal>(wedgeData);
        sortedWedgeList.Sort(delegate(decimal x, decimal y) { return y.CompareTo(x); });

        // Divide by populating supplied data count to get valuesPerPreset
        int valuesPerPreset = (int)System.Math.Ceiling((decimal)sortedWedgeList.Count / wedgeColorRangePresetList.Length);

        // Initialize range presets to trigger proper wedge colors
        int presetIndex = 0;
        int sortedValueIndex = 0;
        // With fewer values than presets, for example two values and three presets, the step is 1
        // and the last preset keeps its previous threshold.
        while (sortedValueIndex < sortedWedgeList.Count && presetIndex < wedgeColorRangePresetList.Length)
        {
            wedgeColorRangePresetList[presetIndex++].value = sortedWedgeList[sortedValueIndex];
            sortedValueIndex += valuesPerPreset;
        }
    }
}
