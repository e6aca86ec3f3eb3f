using UnityEngine;
using UnityEngine.EventSystems;
using ELROREL.Core;
using ELROREL.UI;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// Virtual stick centred where it is pressed. While held off centre it reports, every frame,
    /// the normalized direction in the stick's plane and the travel as 0..1 of radius.
    /// </summary>
    [AddComponentMenu("Game/UI/UIJoystick")]
    public class UIJoystick : BaseUI, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        public RectTransform rectTransform_Knob;
        public float radius = 100f;

        public System.Action<Vector3, float> onControlJoystick;

        private bool _isHold;
        private Vector2 _origin;
        private Vector3 _direction;
        private float _intensity;

        public override void Init()
        {
        }

        public override void Dispose()
        {
        }

        public override void ResetUI()
        {
            _isHold = false;
            _intensity = 0f;
            rectTransform_Knob.anchoredPosition = Vector2.zero;
        }

        void Update()
        {
            if (_isHold && _intensity > 0f && onControlJoystick != null)
            {
                onControlJoystick(_direction, _intensity);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _isHold = true;
            _origin = getLocalPoint(eventData);
            _intensity = 0f;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!_isHold)
            {
                return;
            }
            // The knob follows the finger but stays inside the radius.
            var offset = getLocalPoint(eventData) - _origin;
            if (offset.magnitude > radius)
            {
                offset = offset.normalized * radius;
            }
            rectTransform_Knob.anchoredPosition = offset;
            _direction = new Vector3(offset.x, offset.y, 0f).normalized;
            _intensity = offset.magnitude / radius;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Released: reports stop and the knob returns to the centre.
            ResetUI();
        }

        Vector2 getLocalPoint(PointerEventData eventData)
        {
            // Screen point onto the stick's plane, then into its local space.
            Vector3 point;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(myRectTransform, eventData.position, ManagerHolder.GetUIManager.GetUICamera(), out point);
            return myRectTransform.InverseTransformPoint(point);
        }
    }
}
