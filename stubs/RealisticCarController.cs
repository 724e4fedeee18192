// Stand-in for the Realistic Car Controller store asset: the car controller members that the
// gameplay scripts call, with plain engine, steering and braking. Not the asset's code.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float steerInput, brakeInput;
    public Collider FrontRightWheelCollider;
    public bool steeringHelper, tractionHelper;
    public float steerHelperStrength, tractionHelperStrength;
    public bool engineRunning;

    public void StartEngine()
    {
        engineRunning = true;
        Debug.Log(gameObject.name + ": engine started");
    }

    public void KillOrStartEngine()
    {
        engineRunning = !engineRunning;
        Debug.Log(gameObject.name + ": engine " + (engineRunning ? "started" : "killed"));
    }

    /// <summary>Turns the wheel by the steer input, 40 degrees at full lock.</summary>
    public void ApplySteering(Collider wheel)
    {
        float angle = steerInput * 40f;
        if (wheel.transform.eulerAngles.y != angle)
        {
            wheel.transform.eulerAngles = new Vector3(0, angle, 0);
            Debug.Log(gameObject.name + ": " + wheel.gameObject.name + " steered to " + angle + " degrees");
        }
    }

    void FixedUpdate()
    {
        // Full brake takes 15 units of speed off the body each second, down to a stop.
        Rigidbody body = GetComponent<Rigidbody>();
        float speed = body.velocity.magnitude;
        if (brakeInput > 0 && speed > 0)
        {
            body.velocity = body.velocity * (System.Math.Max(0, speed - brakeInput * 15f * 0.02f) / speed);
        }
    }
}

public class RCC_AICarController : MonoBehaviour
{
}
