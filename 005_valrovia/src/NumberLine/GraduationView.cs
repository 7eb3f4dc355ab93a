/*
 * A MonoBehaviour base for IGraduationView in which every setter has an empty body, so calls on it
 * change nothing until a subclass overrides them. ViewActivated reads the serialized flag, but its
 * setter only forwards to SetViewIsActivated.
 */
using UnityEngine;
using VALROVIA.Algebra;

namespace VALROVIA.NumberLine{
    public class GraduationView : MonoBehaviour, IGraduationView{

        [SerializeField] protected bool viewIsActivated = true;
        public bool ViewActivated{
            get{
                return viewIsActivated;
            }
            // SetViewIsActivated is empty here and does not write viewIsActivated, so the getter
            // keeps the inspector value unless an override stores the new value.
            set{
                SetViewIsActivated(value);
            }
        }

        public virtual void SetColor(Color _color){
            
        }

        public virtual void SetAlpha(float _alpha){
            
        }

        public virtual void SetTextAlpha(float _alpha)
        {
        }

        public virtual void SetTextSize(float _size){

        }

        public virtual void SetPosition(Vector3 _position){
            
        }

        public virtual void SetHeight(float _height){
            
        }

        public virtual void SetThickness(float _thickness){
            
        }

        public virtual void DisplayValue(string _value)
        {
            
        }
        protected virtual void SetViewIsActivated(bool _activated){}

        public virtual void SetMaterial(Material _material){

        }

        public virtual void ShowTextAnimate(bool show)
        {
            
        }

    }
}
