/*
 * Makes a sprite-based object act as a button through Unity's OnMouse callbacks, which need the
 * box collider. Entering and leaving tint all target sprites and texts. A press records which
 * mouse button went down, and a release while still over the object fires the matching event.
 * Leaving the object forgets the press. The interactable setter toggles the collider and tint only
 * when the value changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using Random = UnityEngine.Random;

public class UIButton : MonoBehaviour {
    [SerializeField]
    private Color normal = Color.white;
    [SerializeField]
    private Color highlighted = new Color(0.96f, 0.96f, 0.96f, 1);
    [SerializeField]
    private Color pressed = new Color(0.8f, 0.8f, 0.8f, 1);
    [SerializeField]
    private Color disabled = new Color(0.57f, 0.57f, 0.57f, 0.57f);

    [SerializeField]
    private List<SpriteRenderer> targetSprites;
    [SerializeField]
    private List<TextMeshPro> targetTexts;
    [SerializeField]
    private BoxCollider2D boxCollider;

    public UnityEvent OnClick, OnRightClick, OnEnter, OnExit;

    private bool _interactable = true;
    public bool interactable {
        get {
            return _interactable;
        }
        set {
            if (value) {
                if (!_interactable) Enable();
            } else {
                if ( _interactable) Disable();
            }
            _interactable = value;
        }
    }

    private int? click = null;

    private void OnMouseEnter() {
        SetColorToTarget(highlighted);
        OnEnter.Invoke();
    }

    private void OnMouseExit() {
        SetColorToTarget(normal);
        OnExit.Invoke();
        // Clearing the press here means that dragging off and releasing elsewhere fires nothing.
        if (click != null) click = null;
    }

    private void OnMouseOver() {
        // Left wins if both buttons go down in the same frame.
        if (Input.GetMouseButtonDown(0)) {
            mouseDown(0);
        }
        else if (Input.GetMouseButtonDown(1)) {
            mouseDown(1);
        }
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)) {
            mouseUp();
        }
    }

    private void mouseDown(int i) {
        if (!_interactable) return;
        click = i;
        // Only inspector-assigned listeners count here. Without them the press tint is skipped,
        // but click stays recorded, so runtime listeners still fire on release.
        if (click == 0 && OnClick.GetPersistentEventCount() == 0) {
            return;
        }
        if (click == 1 && OnRightClick.GetPersistentEventCount() == 0) {
            return;
        }
        SetColorToTarget(pressed);
    }

    private void mouseUp() {
        if (!_interactable) return;
        SetColorToTarget(highlighted);
        // A release of either button fires the recorded press, so pressing right and releasing
        // left still invokes OnRightClick.
        if (click != null) {
            if (click == 0) {
                OnClick.Invoke();
            }
            else if (click == 1) {
                OnRightClick.Invoke();
            }
            click = null;
        }
    }

    /// <summary>
    /// Turning the collider back on restores mouse callbacks, and Disable turns it off so none
    /// arrive.
    /// </summary>
    private void Enable() {
        boxCollider.enabled = true;
        SetColorToTarget(normal);
    }

    private void Disable() {
        boxCollider.enabled = false;
        SetColorToTarget(disabled);
    }

    private void SetColorToTarget(Color color) {
        if (targetSprites != null) {
            for (int i = 0; i < targetSprites.Count; i++) {
                targetSprites[i].color = color;
            }
        }
        if (targetTexts != null) {
            for (int i = 0; i < targetTexts.Count; i++) {
                targetTexts[i].color = color;
            }
        }
    }

    private int? GetMouseID() {
        int? mouseButton = null;
        if (Input.GetMouseButton(0)) mouseButton = 0;
        if (Input.GetMouseButton(1)) mouseButton = 1;
        return mouseButton;
    }

    public void DebugAction(string str) {
        Debug.Log(str);
    }
}
