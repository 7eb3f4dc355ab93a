/*
 * When a valuable is placed, its integer value is sent to the linked Hexa first; passing 1000
 * picks Hexa's float overload.
 */
using TalreLin.School.Core.Valuables.Scripts;

namespace TalreLin.School.Activities.Sequence_Quiz
{
    public class HexaSpot : ValuableSpot
    {
        public Hexa m_Hexa;



        public override void SetVlb(ValuableBase _vlb)
        {
            m_Hexa.SetValue(_vlb.IntValue, 1000);
            base.SetVlb(_vlb);
        }

    }
}
