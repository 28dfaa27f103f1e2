/*
 * While Up or Down is held, this adds spin about the rigidbody's local X axis. Each frame it
 * scales and clamps the spin rate and writes it into the material's _MotionAmount property.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;

    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the spin cap to 100 rad/s, so torque added on repeated frames keeps speeding the
        // wheel up.
        m_Rigidbody.maxAngularVelocity = 100;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(-1f * acceleration, 0, 0, ForceMode.VelocityChange);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(1f * acceleration, 0, 0, ForceMode.VelocityChange);
        }

        // For example, an angular velocity x of -20 gives a pitch of 0.2. Once the speed passes 25
        // rad/s, the clamp below holds the value at ±0.25.
        float pitch = -m_Rigidbody.angularVelocity.x / 100;

        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(pitch, -0.25f, 0.25f));
        }
    }


    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

}
