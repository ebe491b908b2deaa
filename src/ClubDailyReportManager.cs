/*
 * A MonoBehaviour with only an empty constructor and no members.
 */
using UnityEngine;
using SimpleJson;

public class ClubDailyReportManager : MonoBehaviour
{
 

    public ClubDailyReportManager() { }


   
}
