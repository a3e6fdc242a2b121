using UnityEngine;

public class ferrisWheelController : MonoBehaviour
{
    public Transform wheel; //Drag a game object of the wheel
    private float rotate;
    public float spinSpeed = 10f;
    public Transform[] carriages = new Transform[20]; //There are 20 carriages in total, make sure in the inspector to have the list hold the same number
    public float carriageRadius = 11f;

    void Update()
    {
        rotate += GameTime.DeltaTime * spinSpeed;
        wheel.localEulerAngles = new Vector3(rotate, 0f, 0f);

        // Runs exactly 20 times; carriages needs at least 20 entries or indexing throws.
        for (int i = 0; i != 20; i++)
        {
            //360/20 = 18 = the distance between each carriage
            Vector3 posCarriage = Quaternion.Euler(rotate + (i * 18), 0f, 0f) * (Vector3.up * carriageRadius);	
            // Carriage 3 sits 54 degrees ahead of the wheel angle.
            carriages[i].localPosition = posCarriage;
        }
    }
}
