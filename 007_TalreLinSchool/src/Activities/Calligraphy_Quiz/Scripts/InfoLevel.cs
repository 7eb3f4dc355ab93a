/*
 * Holds one level's settings: the target number, the tip string, the layout index, and per-card
 * lists of line types and sizes. The constructor fills them from a CalligraphyQuizConfig by
 * splitting strings on the given separators and parsing each piece as an enum name. The number of
 * cards is the length of the line list. The size list is padded with Medium, and two equal sizes
 * are adjusted so that the first card is larger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Zenject;
using Zenject.Internal;

namespace TalreLin.School.Activities.Calligraphy_Quiz.Scripts
{
    public class InfoLevel
    {
        public int m_NumberTarget;

        /// <summary>
        /// This is derived, so adding a line type adds a card. Extra sizes beyond it are kept but
        /// never read by DeckMgr.
        /// </summary>
        public int m_CellNumber => m_LCardLine.Count;

        public List<LineType> m_LCardLine = new List<LineType> ( );

        public List<SizeType> m_LCardSize = new List<SizeType> ( );

        public int m_Layout;

        public string m_Tips;

        public InfoLevel ( )
        {
        }

        public InfoLevel (CalligraphyQuizConfig _conf, char[] _separator)
        {

            m_LCardLine.Clear();
            m_LCardSize.Clear();

            m_NumberTarget = _conf.Number;
            m_Tips = _conf.Tips;

            m_Layout = _conf.Layout;
            // Enum.Parse is case-sensitive and throws ArgumentException on a name that is not a
            // member.
            m_LCardLine  = AppUtils.Split ( _conf.LineType  ,  ParseEnum<LineType> , _separator);
            m_LCardSize = AppUtils.Split ( _conf.Size ,  ParseEnum<SizeType> , _separator);


            // This pads sizes to match the lines. For example, lines "Full,Dot,Hidden" with sizes
            // "Small" give Small, Medium, Medium.
            while ( m_LCardSize.Count < m_LCardLine.Count )
            {
                m_LCardSize.Add ( SizeType.Medium );
            }

            // With two equal sizes, Medium,Medium becomes Big,Medium and Small,Small becomes
            // Medium,Small. Big,Big is left unchanged.
            if ( m_LCardSize.Count == 2 )
            {
                if ( m_LCardSize[ 0 ] == m_LCardSize[ 1 ] )
                {

                    if ( m_LCardSize[ 0 ] == SizeType.Medium )
                    {
                        m_LCardSize[ 0 ] = SizeType.Big;
                    }
                    if ( m_LCardSize[ 0 ] == SizeType.Small )
                    {
                        m_LCardSize[ 0 ] = SizeType.Medium;
                    }
                }
            }
        }

        /// <summary>
        /// new T().GetType() gives typeof(T), which Enum.Parse needs as a runtime Type.
        /// </summary>
        T ParseEnum<T> ( string _val )  where T : struct, IConvertible
        {
            T enumValue;
            enumValue = new T();
            enumValue = (T) Enum.Parse ( enumValue.GetType ( ) , _val );
            return enumValue;
        }

        /// <summary>
        /// The match is case-insensitive, and any text other than full or dot maps to Hidden.
        /// </summary>
        private LineType StringToLineType ( string _type )
        {
            switch ( _type.ToLowerInvariant ( ) )
            {
                case "full":
                    return LineType.Full;
                case "dot":
                    return LineType.Dot;
                default:
                    return LineType.Hidden;
            }
        }

        /// <summary>
        /// The match is case-insensitive, and any text other than big or medium maps to Small.
        /// </summary>
        private SizeType StringToSizeType ( string _type )
        {
            switch ( _type.ToLowerInvariant ( ) )
            {
                case "big":
                    return SizeType.Big;
                case "medium":
                    return SizeType.Medium;
                default:
                    return SizeType.Small;
            }
        }
    }
}
