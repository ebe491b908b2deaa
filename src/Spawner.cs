/*
 * Setting spawnNow makes the next Update add one prefab copy under parent. The copy is placed at
 * the first path point and its FlyToTarget starts flying along the path.
 */
using UnityEngine;



public class Spawner : MonoBehaviour
{
    public FlyToTarget prefab;
    public Transform parent;
    public Vector3[] path;
    public bool spawnNow;


    void Update()
    {
        if (spawnNow)
        {
            Spawn();
            // The flag is cleared after spawning, so each time it is set produces exactly one
            // spawn.
            spawnNow = false;
        }
    }

    private void Spawn()
    {
        GameObject go = NGUITools.AddChild(parent.gameObject, prefab.gameObject);
        // The path needs at least one point, since element 0 is read without a check.
        go.transform.position = path[0];
        
       


        FlyToTarget f = go.GetComponent<FlyToTarget>();



        f.Fly(path);
        
    }


}
