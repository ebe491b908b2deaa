/*
 * Holds inspector references to frame-rate and memory labels and a GUI skin. It also holds report
 * constants (a 10-second interval and at most 100 drops) and public counters for the last report,
 * hidden in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class PerformanceGUIDisplay : MonoBehaviour
{
	[SerializeField] public FramesPerSecondLabel fpsLabel;
	
	[SerializeField] public MemoryUseLabel memLabel;
	
	[SerializeField] public GUISkin guiSkin;
	
    private const bool sendReports = true;
	private const float reportIntervalSeconds = 10.0f;
	private const int maxDropsReported = 100;
	
	[HideInInspector] public float lastReportTime = 0.0f;
	[HideInInspector] public int performanceDropsReported = 0;
	
    private void onCompleteFunction(string request, Dictionary<string, object> returnData)
    {
    }
}
