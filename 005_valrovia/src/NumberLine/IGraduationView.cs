/*
 * One graduation as the displayer drives it: the tick's look and placement, its value text, and a
 * flag for whether the view is activated. GraduationLineView is one implementation.
 */
using UnityEngine;

namespace VALROVIA.NumberLine
{
    public interface IGraduationView
    {
        bool ViewActivated { get; set; }

        void SetColor(Color _color);
        void SetAlpha(float _alpha);
        void SetTextAlpha(float _alpha);
        void SetTextSize(float _size);
        void SetPosition(Vector3 _position);
        void SetHeight(float _height);
        void SetThickness(float _thickness);
        void DisplayValue(string _value);
        void SetMaterial(Material _material);
        void ShowTextAnimate(bool show);
    }
}
