using UnityEngine;
using TMPro;
public class GuideManager : MonoBehaviour
{
    void Start()
    {
       

    }

    // Update is called once per frame
    void Update()
    {
       
    }

    /// <summary>
    /// The body is empty.
    /// </summary>
    void SetObjLayer(int layer,bool isStart)
    {
     
       
    }
    
}
