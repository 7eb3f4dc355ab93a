/*
 * Fills a decoration container with at most two items that show the target number as apples, cars,
 * fingers, number boxes or digits. It also paints completed cards with the number's sprite and
 * colour. ReinitDecorum empties the container, caches that sprite and colour, and lays decorations
 * on LayoutMgr's placements, so SetBGCardWithNumber uses whatever the last ReinitDecorum cached.
 * Each decoration is a ValuableContainer from a prefab, with its Dragable removed. Its BoxCollider
 * is sized from the placement and the root canvas, capped at 30% of the canvas width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Utilities;

using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;
using TalreLin.School.Core.Valuables.Scripts;
using Zenject;

namespace TalreLin.School.Activities.Calligraphy_Quiz.Scripts
{

    public class DecorumManager
    {
        private readonly Random rnd = new Random();
        /// <summary>
        /// The order matters. Index 4 is skipped when double boxes are excluded, and index 5 falls
        /// outside the loop when digits are excluded. Target 0 draws from index 2 upward, so apple
        /// and car are never drawn for it.
        /// </summary>
        private readonly string[] randomTip = {"apple", "car", "finger","numboxsgl","numboxdbl","digit"};
        private readonly RectTransform container;
        private readonly LayoutMgr layout;
        private readonly IColorBundle colorBundle;
        private readonly ValueableBk valuableBank;

        private int m_NumberTarget;
        private Sprite m_NbrSprite;
        private readonly Sprite background;
        private Color m_NbrSpriteColor;
        private readonly IInstantiator instantiator;
        private readonly GameObject valuableContainerPrefab;

        public DecorumManager(RectTransform container, LayoutMgr layout, Sprite background,IColorBundle colorBundle, ValueableBk valuableBank, IInstantiator instantiator, GameObject valuableContainerPrefab)
        {
            this.instantiator = instantiator;
            this.layout = layout;
            this.container = container;
            this.background = background;
            this.colorBundle = colorBundle;
            this.valuableBank = valuableBank;
            this.valuableContainerPrefab = valuableContainerPrefab;
        }
        public void ReinitDecorum ( int _NumberTarget , string _Tips )
        {
            Clear ( );
            m_NumberTarget = _NumberTarget;
            m_NbrSprite = NumberTextureUtility.GetSprite ( m_NumberTarget );
            m_NbrSpriteColor = colorBundle.GetColor ( m_NumberTarget.ToString ( ) , Color.black );
            VisualiseDeco ( _Tips );
        }

        public void Clear ( )
        {
            container.gameObject.ClearAllChild ( );
        }

        private void VisualiseDeco ( string _Tips )
        {
            List<Rect> l_Placement = layout.GetDecoPlacement ( );
            string _tips = _Tips.ToLowerInvariant ( );

            // Four tip values select random picks: "random" uses all six, "nodbl" drops numboxdbl,
            // "nodigit" drops digit, and "nodigitnodbl" drops both. Any other string is used as
            // the tip for every decoration.
            bool random = _tips == "random" || _tips == "nodbl";
            bool nodigit = _tips == "nodigit" || _tips == "nodigitnodbl";
            bool noDbl = _tips == "nodbl" || _tips == "nodigitnodbl";

            List<string> listDeco = new List<string> ( );
            int limit;
            if(random || nodigit)
            {
                for ( var i = 0 ; i < ( random ? 6 : 5 ) ; i++ )
                {
                    if ( !noDbl || i != 4)
                    {
                        listDeco.Add ( randomTip[ i ] );
                    }
                }
                if ( nodigit )
                {
                    // The "nodigit" modes must also draw from the list, so they are switched to
                    // random here.
                    random = true;
                }
            }

            // This allows at most two decorations. Placements under 0.15 high are skipped without
            // using a slot. With limit 2, the third tall placement takes it to -1 and breaks the
            // loop.
            limit =  2;
            foreach (var wall in l_Placement)
            {
                if ( wall.height >= 0.15 )
                {
                    if ( --limit < 0 )
                    {
                        break;
                    }

                    if ( random )
                    {
                        int value;
                        // The upper bound of Next is exclusive. Removing the picked entry stops
                        // the second decoration from repeating the first.
                        if (m_NumberTarget == 0)
                            value = rnd.Next(2, listDeco.Count);
                        else
                            value = rnd.Next(0, listDeco.Count);
                        
                        _tips = listDeco[ value ];
                        listDeco.RemoveAt ( value );
                    }

                    string _val;
                    // This converts the tip into a ValueableBk key. Unlisted tips get "0"
                    // appended, so "numboxsgl" becomes "numboxsgl0".
                    switch ( _tips )
                    {
                        case "apple":
                            _val ="pomme";
                            break;
                        case "finger":
                            _val ="doigts";
                            break;
                        case "digit":
                            _val ="chiffres";
                            break;
                        case "car":
                            _val="voiture";
                            break;
                        default:
                            _val = _tips+"0";
                            break;
                    }
                    // The object's name uses the raw _Tips argument, not the tip that was picked.
                    GameObject l_decoPos = new GameObject ( "Deco"+_Tips );
                    var newGameObject = instantiator.InstantiatePrefab (valuableContainerPrefab);
                    UnityEngine.Object.Destroy(newGameObject.GetComponent<Dragable>());
                    newGameObject.transform.SetParent(l_decoPos.transform);

                    RectTransform l_PlacementDeco = LayoutMgr.AddRectTransform ( ref l_decoPos , wall , container,-1.0f);

                    ValuableContainer l_vc =newGameObject.GetComponent<ValuableContainer> ( );
                    l_vc.m_AllowFill = true;
                    l_vc.SetToCreatePrefab ( valuableBank.GetElement ( _val ) );
                    BoxCollider l_BoxCollider = newGameObject.GetComponent<BoxCollider> ( );

                    // Sizes are in pixels of the root canvas. With a 1920 x 1080 root, the border
                    // cap is 0.3 * 1920 = 576.
                    var l_containerRect = (l_PlacementDeco.root.transform as RectTransform);
                    Vector2 l_Container = l_containerRect.sizeDelta;
                    var l_borderMax = l_Container.x * 0.3f;
                    if ( _tips == "apple" || _tips == "car" || _tips == "finger" )
                    {
                        // This makes a square collider from the shorter side. With a 0.4 x 0.2
                        // placement on 1920 x 1080, it is 0.2 * 1080 - 50 = 166 each way.
                        if ( wall.width > wall.height )
                        {
                            l_BoxCollider.size = new Vector3 ( wall.height * l_Container.y - 50 , wall.height * l_Container.y  - 50 ,  1.0f );
                        }
                        else
                        {
                            l_BoxCollider.size = new Vector3 ( wall.width * l_Container.x , wall.width * l_Container.x , 1.0f );
                        }
                        if ( l_BoxCollider.size.y > l_borderMax )
                        {
                            l_BoxCollider.size = new Vector3 ( l_BoxCollider.size.x , l_borderMax , 1.0f );
                        }
                        if ( l_BoxCollider.size.x > l_borderMax )
                        {
                            l_BoxCollider.size = new Vector3 ( l_borderMax , l_BoxCollider.size.y , 1.0f );
                        }

                        //By adding a background
                        var l_Image = l_decoPos.AddComponent<Image> ( );
                        l_Image.sprite = background;
                        l_Image.preserveAspect = true;
                        // The placement is shrunk to the collider plus a 20 px margin on each
                        // side. For a 400 px wide rect and a 166 px collider, each side moves in
                        // by 117 and back out by 20, giving 206.
                        var l_size = (l_PlacementDeco.rect.size - (Vector2) l_BoxCollider.size) * 0.5f;
                        l_PlacementDeco.offsetMax = new Vector2 ( l_PlacementDeco.offsetMax.x - l_size.x + 20 , l_PlacementDeco.offsetMax.y - l_size.y + 20 );
                        l_PlacementDeco.offsetMin = new Vector2 ( l_PlacementDeco.offsetMin.x + l_size.x - 20 , l_PlacementDeco.offsetMin.y + l_size.y - 20 );
                    }
                    else
                    {
                        // Number boxes and digits stretch the collider to the full placement in
                        // pixels, then apply the same cap.
                        l_BoxCollider.size = new Vector3 ( wall.size.x * l_Container.x , wall.size.y * l_Container.y , 1.0f );
                        if (l_BoxCollider.size.y > l_borderMax)
                        {
                            l_BoxCollider.size = new Vector3(l_BoxCollider.size.x,l_borderMax, 1.0f);
                        }
                        if ( l_BoxCollider.size.x > l_borderMax )
                        {
                            l_BoxCollider.size = new Vector3 ( l_borderMax , l_BoxCollider.size.y , 1.0f );
                        }
                    }
                    l_vc.SetValue ( m_NumberTarget , 1000.0f );
                }
            }
        }

        /// <summary>
        /// This is subscribed to each card's success event in DeckMgr. It shows the cached number
        /// sprite and colour on the card's background Image.
        /// </summary>
        public void SetBGCardWithNumber ( Image _BGCard )
        {
            _BGCard.sprite = m_NbrSprite;
            _BGCard.color = m_NbrSpriteColor;
            _BGCard.enabled = true;
        }
    }
}
