/*
 * Animates a button from pointer events by firing Animator triggers named by the serialized
 * strings: the pressed trigger on pointer down and the clicked trigger on pointer up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Button))]
public class ButtonTransition : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler {
    [SerializeField]
    private Animator m_Animator;
    [SerializeField]
    private Button m_Button;

    [SerializeField]
    private string m_Normal = "Normal";

    [SerializeField]
    private string m_Pressed = "Pressed";

    [SerializeField]
    private string m_Clicked = "Clicked";

    private bool m_IsClicking = false;
    

    /// <summary>
    /// Fields left empty in the inspector fall back to the Animator and Button on this object,
    /// which RequireComponent guarantees.
    /// </summary>
    void Start() {
        if (m_Animator == null) {
            m_Animator = GetComponent<Animator>();
        }

        if (m_Button == null) {
            m_Button = GetComponent<Button>();
        }

        m_IsClicking = false;

    }

	// Update is called once per frame
	void Update () {
        
	}

    public void OnPointerClick(PointerEventData eventData) {

    }

    public void OnPointerDown(PointerEventData eventData) {
        if (m_Animator != null) {
            m_Animator.SetTrigger(m_Pressed);
        }
    }

    /// <summary>
    /// Pointer up reaches the object that got the pointer down even when released elsewhere, so the
    /// clicked trigger fires whether or not a click happened.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData) {
        if (m_Animator != null) {
            m_Animator.SetTrigger(m_Clicked);
        }
    }
}
