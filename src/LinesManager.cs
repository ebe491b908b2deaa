using System;
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;

/// <summary>
/// Singleton that builds one LineMaker per winline from the machine's line strings and shows, hides
/// or previews them over the reels.
/// </summary>
public class LinesManager : MonoSingleton<LinesManager>
{
    [System.Serializable]
    public enum WINLINE_STYLE
    {
        MECHANICAL,
        VIDEO,
    }

    private SlotsEngine slotsEngine;

    /// <summary>
    /// Root object that the line points and lines are created under.
    /// </summary>
    public GameObject linesRoot;
    
    /// <summary>
    /// Lines created for the current machine, one per winline.
    /// </summary>
    public LineMaker[] lines;
    
    /// <summary>
    /// Material that the line uses while its being drawn.
    /// </summary>
    [SerializeField] private Material lineMaterial;
    
    /// <summary>
    /// Points root object, created as a sibling of the lines root.
    /// </summary>
    [SerializeField] private GameObject pointsRoot;
    
    /// <summary>
    /// 2D array of points by reel and row that the winlines travel through.
    /// </summary>
    private Transform[,] linePoints;
    
    /// <summary>
    /// Line colors to display
    /// </summary>
    [Tooltip("Line colors to display")]
    [SerializeField] private Color[] lineColor;
    
    /// <summary>
    /// Contains a list of line objects are a list of lines right now that are flashing.
    /// </summary>
    private List<LineMaker> linesFlashing;

    /// <summary>
    /// Flag set to true once Init has set up the lines.
    /// </summary>
    private bool isReady = false;

    [SerializeField]
    private UILabel currentShownLineLabel;

    /// <summary>
    /// For testing, turn this on and change the active lines to view what WinBoxes are asociated with what lines
    /// </summary>
    [Tooltip("For testing, turn this on and change the active lines to view what WinBoxes are asociated with what lines")]
    private bool showWinBoxesInLinePreview = false;

    /// <summary>
    /// How far to extend the lines beyond the first and last reels (visual)
    /// </summary>
    [SerializeField, Tooltip("How far to extend the lines beyond the first and last reels (visual)")]
    private float extendLineDistance = 2.0f;

    /// <summary>
    /// Thickness of a vector line, in pixels.
    /// </summary>
    [SerializeField]
    private float lineThickness = 3.5f;

    /// <summary>
    /// Fade duration for lines
    /// </summary>
    [SerializeField]
    private float vlineFadeDuration = 0.2f;

    /// <summary>
    /// This is the seconds it takes a winline to start flashing again durring the line display cycling
    /// </summary>
    [SerializeField]
    private float lineFlashingCycleDelay = 0.15f;
    
    /// <summary>
    /// Speed that the Current Cycling Line fades in.
    /// </summary>
    [SerializeField]
    private float cycleFadeInSpeed = 0.25f;
    
    /// <summary>
    /// Speed that the Current Cycling lines fade out.
    /// </summary>
    [SerializeField]
    private float cycleFadeOutSpeed = 1.25f;

    //For the currently cycling win lines, which line is currently shown
    //Index into 'linesFlashing' list
    private int currentFlashingLine = 0;

    private float currentFlashingLineTimeLeft;

    private int lastFlashingLine;

    private bool showingAllWonLines = false;
    
    /// <summary>
    /// Returns the line color corresponding to the winline index number that is passed in.
    /// </summary>
    /// <param name="index">Index int to the color in the offline 'lineColor' array to return.</param>
    public Color GetLineColor(int index)
    {
        // Wraps with modulo, so any non-negative index maps to a color; with 4 colors, index 5
        // gives color 1. An empty color array throws here.
        return lineColor[index % lineColor.Length];
    }

    /// <summary>
    /// Mechanical spin types get a fully transparent color, so wins on them show no line tint.
    /// </summary>
    public Color GetWinColor(int lineIndex)
    {
        if(IsMechanicalWinType(slotsEngine.machine.spinType))                
        {
            return new Color(0,0,0,0);
        }
        else
        {
            return GetLineColor(lineIndex);
        }
    }
    
    /// <summary>
    /// Set up the different winlines we will used based on the current game/scene we are in.
    /// </summary>
    public void Init()
    {
        // Must run before anything below, since every branch reads slotsEngine.machine.
        slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;
        if (!linesRoot)
        {
            // validate there is a root game object with line-specific children.
            linesRoot = GameObject.FindGameObjectWithTag("Lines");
        }
        
        if (!linesRoot)
        {
            Debug.LogError("Unable to find lines root, should be tagged with 'Lines' or connected in the inspector.", gameObject);
        }

        // Points root is a sibling of the lines root, so linesRoot needs a parent; if the lookup
        // above failed this line throws after the logged error.
        pointsRoot = NGUITools.AddChild(linesRoot.transform.parent.gameObject, new GameObject());
        pointsRoot.name = "Points Root";
        
        NGUITools.SetActiveSelf(linesRoot, true);
        NGUITools.SetActiveSelf(pointsRoot, true);

        // The fruit machine indexes its points by reel only and uses hand-placed end nudges, so it
        // builds a different point grid and pattern.
        bool isFruit = slotsEngine.machine.type == SlotMachine.MachineType.TheFruit;
        
        if(!isFruit)
        {
            CreateLinePoints();
        }
        else
        {
            CreateFruitPoints();
        }

        // One LineMaker per line; lineStrings must have at least numberOfLines entries or the loop
        // throws.
        lines = new LineMaker[slotsEngine.machine.numberOfLines];
        linesFlashing = new List<LineMaker>();
        // create lines based on the currently assigned game type
        for (int i = 0; i < lines.Length; i++)
        {
            // Colors start at index 1, so line 0 takes the second color in the array.
            Color color = GetLineColor(i + 1);
            if(!isFruit)
            {
                lines[i] = StandardPattern(slotsEngine.machine.lineStrings[i], color, i);
            }
            else
            {
                lines[i] = FruitPattern(slotsEngine.machine.lineStrings[i], color, i);
            }
         
        }
        
        // Set only after every line is built, so a throw above leaves it false.
        isReady = true;
    }

    /// <summary>
    /// Builds a fruit line from reel indices read in row 0, plus an extra start and end point
    /// pushed outward by a nudge picked from the line number.
    /// </summary>
    private LineMaker FruitPattern(int[] linePattern, Color lineColor, int line)
    {
        LineMaker temporaryLine = NGUITools.AddChild<LineMaker>(linesRoot);
        // Slot 0 and slot 4 hold the extra end points, so this assumes three pattern entries (3 +
        // 2 = 5).
        temporaryLine.points = new Transform[linePattern.Length + 2]; //+2 for the first and last point
        temporaryLine.lineMaterial = lineMaterial;
        temporaryLine.joins = Joins.Weld;
        temporaryLine.color = lineColor;
        temporaryLine.thickness = lineThickness;
        temporaryLine.fadeDuration = vlineFadeDuration;
        
        
        // Runs from -1 so the first pass fills slot 0; pattern entry i goes to slot i + 1.
        for(int i = -1; i < temporaryLine.points.Length - 1; i++) //one less, for the first point which is created at level 0
        {
            string pointName = "point" + line.ToString() + i.ToString();
            if (i == -1)
            {
                // The first extra point starts from the reel of the first pattern entry in row 0.
                Vector3 firstPointPosition = linePoints[linePattern[0],0].position;

                Vector3 firstPointNudge = Vector3.zero;
                if(line <= 2)
                {
                    firstPointNudge.x = -2.0f;
                }
                else if(line == 3)
                {
                    firstPointNudge.x = -3.5f;
                    firstPointNudge.y = 2.0f;
                }
                else if(line == 4)
                {
                    firstPointNudge.x = -3.5f;
                    firstPointNudge.y = -2.0f;
                }
                else if(line >= 5)
                {
                    firstPointNudge.y = 2.0f;
                }
                
                //extend out a point outside the left most reel, to make the line look a bit nicer.
                Transform firstPoint = CreateLinePoint(firstPointPosition + firstPointNudge);
                // store it in the line array
                temporaryLine.points[0] = firstPoint.transform;
            }
            else if(i == temporaryLine.points.Length - 2)//that -2 is note a mistake, we want the second to last point, to put one on the last reel
            {
                // The last extra point starts from the reel of pattern entry 2, the last of the
                // three entries.
                Vector3 lastPointPostion = linePoints[linePattern[2],0].position;
                Vector3 lastPointNudge = Vector3.zero;
                if(line <= 2)
                {
                    lastPointNudge.x = 2.0f;
                }
                else if(line == 3)
                {
                    lastPointNudge.x = 3.5f;
                    lastPointNudge.y = -2.0f;
                }
                else if(line == 4)
                {
                    lastPointNudge.x = 3.5f;
                    lastPointNudge.y = 2.0f;
                }
                else if(line >= 5)
                {
                    lastPointNudge.y = -2.0f;
                }
                
                Transform lastPoint = CreateLinePoint(lastPointPostion + lastPointNudge);
                // Slot 4 is hard-coded, matching the three-entry pattern assumed above.
                temporaryLine.points[4] = lastPoint.transform;
            }
            else
            {
                int reel = linePattern[i];
                Transform point = linePoints[reel, 0];
                
                // A missing point leaves this slot null with no error, unlike the standard
                // pattern.
                if (point)
                {
                    // set the position
                    temporaryLine.points[i+1] = point.transform;
                }
            }
        }
        return temporaryLine;
    }
    
    
    /// <summary>
    /// Builds a standard line through one point per reel column, including the extra column on each
    /// side.
    /// </summary>
    private LineMaker StandardPattern(int[] linePattern, Color lineColor, int line)
    {
        LineMaker temporaryLine = NGUITools.AddChild<LineMaker>(linesRoot);
        temporaryLine.points = new Transform[linePattern.Length + 2];
        temporaryLine.lineMaterial = lineMaterial;
        temporaryLine.joins = Joins.Weld;
        temporaryLine.color = lineColor;
        temporaryLine.thickness = lineThickness;
        temporaryLine.fadeDuration = vlineFadeDuration;
        
        for(int i = 0; i < temporaryLine.points.Length; i++)
        {
            string pointName = "point" + line.ToString() + i.ToString();
           
            // Clamping makes the extra left column repeat the first reel's row and the extra right
            // column repeat the last; with 5 reels, i = 0 reads entry 0 and i = 6 reads entry 4.
            int row = linePattern[Mathf.Clamp(i - 1, 0, slotsEngine.machine.numberOfReels - 1)];
            
            // linePoints has numberOfReels + 2 columns, matching the points array length only when
            // the pattern length equals numberOfReels.
            if (linePoints[i, row] == null)
            {
                Debug.LogError("linePoints[" + i + ", " + row + "] was null");
            }
            Transform point = linePoints[i, row];
        
            if (point)
            {
                // set the position
                temporaryLine.points[i] = point.transform;
            }
            else
            {
                Debug.LogError("initializing lines manager did not find or create point named " + pointName);
            }
        }
        return temporaryLine;
    }
    
    /// <summary>
    /// Creates all the different points that make up the winlines, one per reel and row, with an extra
    /// reel column on the left and right. This array is stored with the .linePoints variable and used for
    /// easy access to any of the points on any of the lines that we might want to check with.
    /// </summary>
    private void CreateLinePoints()
    {
        // and init the line point array
        linePoints = new Transform[slotsEngine.machine.numberOfReels + 2, slotsEngine.machine.numberOfRows];

        // populate the array
        for (int reel = -1; reel < slotsEngine.machine.numberOfReels + 1; ++reel)
        {
            for (int row = 0; row < slotsEngine.machine.numberOfRows; ++row)
            {
                // Reel runs from -1 to numberOfReels, so it is shifted by one to give array
                // columns 0 to numberOfReels + 1.
                linePoints[reel + 1, row] = CreateLinePoint(
                    reel, row, 
                    MonoSingleton<SymbolPositionManager>.Instance.GetLinePosition(reel, row + 1, extendLineDistance));
            }
        }
    }

    private void CreateFruitPoints()
    {
        linePoints = new Transform[slotsEngine.machine.numberOfReels, slotsEngine.machine.numberOfRows];
        for (int reel = 0; reel < slotsEngine.machine.numberOfReels; ++reel)
        {
            for (int row = 0; row < slotsEngine.machine.numberOfRows; ++row)
            {
                linePoints[reel, row] = CreateLinePoint(
                    reel, row, 
                    MonoSingleton<SymbolPositionManager>.Instance.GetLinePosition(reel, row + 1, extendLineDistance));
            }
        }
    }
    
    private Transform CreateLinePoint(Vector3 position)
    {
        // Points go under linesRoot, not pointsRoot.
        GameObject linePoint = NGUITools.AddChild(linesRoot);
        linePoint.name = "point";
        
        // don't change the z position of the point
        Vector3 linePosition = new Vector3(position.x, position.y, linePoint.transform.parent.position.z);
        
        // set the position
        linePoint.transform.position = linePosition;
        
        // send back the line
        return linePoint.transform;
    }
    
    private Transform CreateLinePoint(int reel, int row, Vector3 position)
    {
        GameObject linePoint = NGUITools.AddChild(linesRoot);
        // The name uses the shifted column, so it matches the array index in CreateLinePoints.
        linePoint.name = "point" + (reel + 1) + row;
        
        // don't change the z position of the point
        Vector3 linePosition = new Vector3(position.x, position.y, linePoint.transform.parent.position.z);
        
        // set the position
        linePoint.transform.position = linePosition;
        
        // send back the line
        return linePoint.transform;
    }
    
    /// <summary>
    /// Returns the 1-based number of the line now cycling, or 0 when nothing is flashing.
    /// </summary>
    public int GetCurrentFlashingLine()
    {
        // what is currently flashing?
        if (linesFlashing.Count > 0)
        {
            //Add one, index starts at line 1 not zero
            return Array.IndexOf(lines, linesFlashing[currentFlashingLine]) + 1;
        }

        return 0;
    }

    private void InstantHideLine(int indexNumber)
    {
        lines[indexNumber].InstantLineActive(false);
    }
    
    private void InstantShowLine(int indexNumber)
    {
        lines[indexNumber].InstantLineActive(true);
    }

    private void HideLine(int indexNumber)
    {
        // A negative index is ignored so callers can pass -1 for no line.
        if (indexNumber > -1)
        {
            lines[indexNumber].LineActive(false);
        }
    }
    
    private void ShowLine(int indexNumber)
    {
        if (indexNumber > -1)
        {
            // A zero fade-in speed keeps the line hidden, but the label below is still updated.
            if (cycleFadeInSpeed != 0)
            {
                lines[indexNumber].LineActive(true);
            }    
        }
        
        if (currentShownLineLabel)
        {
            // Shows the 1-based line number; for index -1 this shows 0.
            currentShownLineLabel.text = (indexNumber + 1).ToString(); //Index to display num
        }
    }
    
    /// <summary>
    /// Hides the winnings, darkens the reels and, unless the level uses mechanical win lines, shows the
    /// lines below the given line number and hides the rest.
    /// </summary>
    /// <param name="lineNumber">What line number to cycle the previews through.</param>
    public void ShowLinesPreview(int lineNumber)
    {
        //Hide win text/money and just show lines
        MonoSingleton<ReelWinCycler>.Instance.HideWinnings();
        MonoSingleton<WinBoxes>.Instance.DarkenReels();

        // Mechanical levels stop after darkening the reels and draw no preview lines.
        if (LevelManager.CurrentLevel.normalSpinsWinStyle == LinesManager.WINLINE_STYLE.MECHANICAL)
        {
            return;
        }

        for (int i = 0; i < lines.Length; i++)
        {
            // lineNumber is a count, so 3 shows lines 0 to 2 and hides the rest.
            if (i < lineNumber)
            {
                ShowLine(i);
            }
            else
            {
                HideLine(i);
            }
        }
    }

    
    public void HideAllLines()
    {
        for (int i=0; i<lines.Length; i++)
        {
            // Hides without fading, unlike HideLine.
            InstantHideLine(i);
        }
    }

    public void ClearLineLabel()
    {
        if(currentShownLineLabel)
        {
            currentShownLineLabel.text = string.Empty;
        }
    }

    public static bool IsMechanicalWinType(SlotMachine.SpinType spinType)
    {
        return LevelManager.CurrentLevel.GetWinLineStyleFromSpinType(spinType) == LinesManager.WINLINE_STYLE.MECHANICAL;
    }
}
