/*
 * Exercises InstantiatorManager.GetInstanceOfType by looking up test components by a type-name key
 * at different lifecycle points, then destroying the found objects and looking them up again.
 * TestInstantiatorManager fills its public fields in Awake, OnEnable and Start. One frame after
 * OnEnable it destroys the second A and requests it again. A second after that it destroys B
 * immediately and requests it again. TestInstantiatorManagerNulls registers a callback for D and
 * then destroys its own object at once. Results are only logged or left in the inspector fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Series of cases to test the KEY element of the InstantiatorManager.
/// Assign to a gameobject, assign the manager, run the game, 
/// and it wil let you know if there were any problems.
/// 
/// 
/// this is not the simple "is there an instance of this type". 
/// 
/// 
/// </summary> 
public class TestInstantiatorManager : MonoBehaviour
{
    public TestClassA instA;
    public TestClassB instB;
    public TestClassA instA2;
    public TestClassC instC;
    

    private void Awake()
    {
        // Awake runs before OnEnable on the same object, so instA is set before the OnEnable
        // lookup fills instA2.
        instA = InstantiatorManager.GetInstanceOfType(typeof(TestClassA).Name, true) as TestClassA;
    }

    private void Start()
    {
        instB = InstantiatorManager.GetInstanceOfType(typeof(TestClassB).Name ,true) as TestClassB;
    }

    private void OnEnable()
    {
        instA2 = InstantiatorManager.GetInstanceOfType(typeof(TestClassA).Name, true) as TestClassA;
        // The coroutine runs up to its first yield at once, so instA2 is destroyed during this
        // same OnEnable call.
        StartCoroutine(testDeleteCaseDestroy());
       
        // Invoke finds the method by its string name, so renaming testNull means changing this
        // string too.
        Invoke("testNull", 1f);
    }

    void testNull()
    {
        Debug.Log("test Null ?");
        instC = InstantiatorManager.GetInstanceOfType(typeof(TestClassC).ToString(), false, null) as TestClassC;
        Debug.Log(instC);
    }

    IEnumerator testDeleteCaseDestroy()
    {
        // Destroy only takes effect at the end of the frame, which is why the wait below comes
        // before the lookup.
        Destroy(instA2.gameObject);
        yield return new WaitForEndOfFrame();
        // ToString() gives the full type name. For a type outside any namespace it equals Name, so
        // this key matches the one Awake used, e.g. "TestClassA" in both.
        instA2 = InstantiatorManager.GetInstanceOfType(typeof(TestClassA).ToString(), true, null) as TestClassA;
        Invoke("testDeleteImmediateCase", 1f);
    }

    void testDeleteImmediateCase()
    {
        // Unlike Destroy above, DestroyImmediate removes B at once, so the lookup on the next line
        // runs with B already gone.
        DestroyImmediate(instB.gameObject);
        instB = InstantiatorManager.GetInstanceOfType(typeof(TestClassB).ToString(), false, null) as TestClassB;
    }
}

public class TestInstantiatorManagerNulls : MonoBehaviour
{
    void Awake()
    {
        testB();
    }

    private void OnDestroy()
    {
        // Uses the same key and delegate as the registration, so the manager is not left holding a
        // delegate to this destroyed component.
        InstantiatorManager.RemoveCallback(typeof(TestClassD).Name, onTestClassD); 
    }

    void testA()
    {
        Debug.Log("Registering for D"); 
        InstantiatorManager.GetInstanceOfType(typeof(TestClassD).Name, false, onTestClassD);
    }



    void testB()
    {
      Debug.Log("Registering for D");  
      InstantiatorManager.GetInstanceOfType(typeof(TestClassD).Name, false, onTestClassD);
      Debug.Log("Class deleted");
      // Destroying inside Awake makes OnDestroy run right after registering, so the callback is
      // removed while the request may still be pending. testA is never called.
      DestroyImmediate (this.gameObject);
    }

    void onTestClassD(Component comp)
    {
        Debug.Log("D is Registered Callback "); 
    }

   
}
