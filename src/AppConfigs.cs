/*
 * Bundles five configuration references on one component, filled in through the Inspector.
 */
using UnityEngine;
  
public class AppConfigs : MonoBehaviour
{
    public ApplicationConfig appConfig;
    public AchievementsForGame achievementsConfig;
    public AdjustConfig adjustConfig;
    public GameConfig gameConfig;
    
    public StoreConfig storeConfig;
    
}
