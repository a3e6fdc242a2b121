using UnityEngine;

/**
 * 
 * An implementation of a catmull-rom spline.
 *
 * Goes through the points in the spline, the start and end should just be guide points
 * 
 * */
[ExecuteInEditMode]
public class BallSpline : MonoBehaviour {
	
	// Tells us which control points to use


    public Transform[] points;
    /// <summary>
    /// Range only limits the inspector slider, not values set from code.
    /// </summary>
    [Range(0.1f, 2)]
    public float speed;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}


    /// <summary>
    /// The editor preview draws one curve section per point pair. The first and last sections are
    /// red, the rest green.
    /// </summary>
    void OnDrawGizmos()
    {
        // Catmull-Rom needs two guide points plus at least two points to pass through.
        if ( points.Length < 4 )
        {
            return; 
        }
        
        
        
		Vector3 previous = points[0].transform.position;
		
		// j trails i by one (held at 0 for the first section), so each section uses the point
		// before it as its first control point, as Interp does.
		int j = 0;
        for (int i = 0; i < points.Length-1; i++)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(points[i].position, 0.05f);

            j = Mathf.Max(i - 1, 0);
            int i0 = i;
            int i1 = i + 1;
            int i2 = i + 2;
            
            // Clamp the points
            if(i1 > points.Length - 1)
            {
                // The clamp repeats the last point as the control for the final section, which
                // flattens its end tangent.
                i1 = points.Length - 1;
            }
            
            if(i2 > points.Length - 1)
            {
                i2 = points.Length - 1;
            }
            
            
            if ( i == 0 || i == points.Length - 2 )
            {
                Gizmos.color = Color.red;
            }
            else
            {
                Gizmos.color = Color.green;
            }
            
            
            

            // 20 line segments per section. The first segment starts at the previous section's end
            // because value is advanced before sampling.
            int STEPS = 20;

             // time increment
            float stepSize = 1.0f / STEPS;

            // The actual time
            float value = 0.0f;

            // Go through the steps to get the tangents
            for (int step = 0; step < STEPS; ++step)
            {
                // Update our time
                value += stepSize;

                Vector3 position = Catmull(points[j].position, points[i0].position, points[i1].position, points[i2].position, value);

                Gizmos.DrawLine(previous, position);
				
				previous = position;
            }
			

        }
		// draw the last point 
		 Gizmos.color = Color.blue;
        Gizmos.DrawSphere(points[points.Length - 1].position, 0.05f);
    }

	/**
	 * 
	 * Find a point along the entire spline
	 * 
	 * @param t where to find a point along the entire spline
	 * @returns the position along the spline
	 * */
	 public Vector3 Interp(float t)
	{		
		// Raw spline points
		int numberOfPoints = points.Length - 3;

		// where the section is based on t
		int spline = Mathf.Min( Mathf.FloorToInt(t * numberOfPoints), numberOfPoints - 1);
		
		// local time within the section
		float u = (t * numberOfPoints) - spline;
		
		Vector3 a = points[spline].position;
		Vector3 b = points[spline+1].position;
		Vector3 c = points[spline+2].position;
		Vector3 d = points[spline+3].position;
		
		// Interp
		return Catmull(a, b, c, d, u);
	}
	
    /// <summary>
    /// The curve passes through p1 at t = 0 and p2 at t = 1. p0 and p3 only shape the tangents.
    /// </summary>
    public static Vector3 Catmull(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) {

            Vector3 position = new Vector3();

			float tt = t*t;
			float ttt = tt*t;          

             //f(x)= 0.5((2*p1)+(-p0+p2)x+(2*p0-5*p1+4*p2-p3)x2+(-p0+3*p1-3*p2+p3)x3)           
			position = 0.5f * ( (2.0f * p1) + (-p0 + p2) * t + (2.0f*p0 - 5.0f*p1 + 4.0f*p2 - p3) * tt + (-p0 + 3.0f*p1 - 3.0f*p2 + p3)*ttt);
            
           
           return position; 
    }
}
