/*
 * Moves an object along an arched path to the point where the terrain is left-clicked. Update
 * raycasts each frame from this object's camera through the mouse. A click on a Terrain-tagged hit
 * moves target to that point and starts go's path tween. OnDrawGizmos draws the shared paths
 * array.
 */
using UnityEngine;

public class CourseiTweenLine : MonoBehaviour
{
    public UnityEngine.GameObject target;
    public UnityEngine.GameObject go;
    private Vector3[] paths = new Vector3[3];

   // Use this for initialization
   void Start () 
   {
	
   }
	
   // Update is called once per frame
   void Update () 
   {	
       Ray r = camera.ScreenPointToRay(Input.mousePosition);
       
       RaycastHit hit;

       if(Physics.Raycast(r, out hit))
       {
            
            if( hit.transform.gameObject.tag == "Terrain" && Input.GetMouseButtonDown(0))
            {
               Debug.Log("GetMouseButtonDown");
               iTween.MoveUpdate(target,new Vector3(hit.point.x,0.1f, hit.point.z), 0.1f);
               paths[0] = go.transform.position;
               paths[2] = hit.point;
               // The midpoint is raised to height 3 to form the arc: go at (0,0,0) and a hit at
               // (4,0,2) give (2,3,1).
               paths[1] = new Vector3((paths[0].x + hit.point.x) / 2f , 3f, (paths[0].z + hit.point.z) / 2f) ;
               iTween.MoveTo(go, iTween.Hash("path",paths,"movetopath",true,"orienttopath",true,"time",1,"easetype", iTween.EaseType.linear));
            }
       }
   }

   void OnDrawGizmos()
   {
       iTween.DrawLine(paths,Color.blue);
       iTween.DrawPath(paths,Color.red);
   }
}
