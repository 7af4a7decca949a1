using UnityEngine;

/// <summary>
/// Shows short feedback at a target: an object named after the type and text, gone after a second.
/// </summary>
public class FeedbackManager : Singleton<FeedbackManager>
{
    public enum FeedbackType
    {
        ChargeHit,
        block,
        DefaultKill,
    }

    public void addFeedback(Transform i_Target, FeedbackType i_Type, string i_Text)
    {
        GameObject feedback = new GameObject(i_Type + " " + i_Text);
        feedback.transform.position = i_Target.position;
        Destroy(feedback, 1.0f);
    }
}
