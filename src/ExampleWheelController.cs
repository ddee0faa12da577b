/*
 * Spins a rigidbody with arrow-key torque about its local x axis and passes its scaled spin to a
 * shader as _MotionAmount.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }


    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raised so that sustained torque can keep increasing spin past the default cap.
        m_Rigidbody.maxAngularVelocity = 100f;
    }


    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        else if (Input.GetKey(KeyCode.DownArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);

        // An angular velocity of -10 gives 0.1. The value is clamped to ±0.25 before reaching the
        // shader.
        var motionAmount = -m_Rigidbody.angularVelocity.x / 100f;

        if (motionVectorRenderer)
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -0.25f, 0.25f));
    }
}
