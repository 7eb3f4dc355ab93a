/*
 * Describes an expected or actual state of the grouping machine, either as a bare entity total or
 * as a list of machines whose platform values, plus a remainder of free entities, can be compared.
 * The expression constructors turn an arithmetic string into that layout. A sum becomes one
 * machine with one platform per term, and a product or quotient is expanded into repeated
 * addition. Products and quotients also remember a commutative form. Equals compares totals in
 * CompareTotals mode. Otherwise it compares free values and platform contents, and if that fails
 * it retries against the other status's commutative form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TalreLin.School.Core.Utilities;
using UnityEngine;

namespace TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Models
{
    [Serializable]
    public class GroupingMachineSandboxStatus : ISerializationCallbackReceiver, IEquatable<GroupingMachineSandboxStatus>, IComparable<GroupingMachineSandboxStatus>
    {
        public enum StatusTypeEnum
        {
            CompareTotals,
            ComparePlatformsAndEntities
        }

        private int freeEntities;
        private int freeEntitiesTotalValue;
        /// <summary>
        /// Stays -1 unless the total-only constructor sets it; it is read only in CompareTotals
        /// mode.
        /// </summary>
        private int totalEntities = -1;
        private List<MachineValues> machines = new List<MachineValues>();
        private StatusTypeEnum statusType = StatusTypeEnum.ComparePlatformsAndEntities;
        /// <summary>
        /// Null means there is no alternative layout. When another status is compared with this
        /// one, a non-null value lets GetCommutative build a second candidate.
        /// </summary>
        private string commutativeExpression = null;

        public int FreeEntities
        {
            get
            {
                return freeEntities;
            }
        }

        public int FreeEntitiesTotalValue
        {
            get
            {
                return freeEntitiesTotalValue;
            }
        }

        public List<MachineValues> Machines
        {
            get
            {
                return machines;
            }
        }

        public StatusTypeEnum StatusType
        {
            get
            {
                return statusType;
            }
        }

        public bool HasCommutative
        {
            get
            {
                return commutativeExpression != null;
            }
        }

        /// <summary>
        /// Stores the caller's list reference, so the caller's later changes to that list show up
        /// here.
        /// </summary>
        public GroupingMachineSandboxStatus(int freeEntities, List<MachineValues> machines, int freeEntitiesTotalValue)
        {
            this.freeEntities = freeEntities;
            this.machines = machines;
            this.freeEntitiesTotalValue = freeEntitiesTotalValue;
        }

        /// <summary>
        /// Total-only status: Equals then ignores machines and checks this total against the other
        /// status's CalculateSceneTotal.
        /// </summary>
        public GroupingMachineSandboxStatus(int total)
        {
            this.totalEntities = total;
            this.statusType = StatusTypeEnum.CompareTotals;
        }

        public GroupingMachineSandboxStatus(string expression)
        {
            MachineStatusFromExpression(expression);
        }

        /// <summary>
        /// A positive free value replaces any remainder the expression produced and records one
        /// free entity. Zero or less keeps whatever the expression set.
        /// </summary>
        public GroupingMachineSandboxStatus(string expression, int freeEntitiesTotalValue)
        {
            MachineStatusFromExpression(expression);
            if (freeEntitiesTotalValue > 0)
            {
                this.freeEntitiesTotalValue = freeEntitiesTotalValue;
                freeEntities = 1;
            }
        }

        /// <summary>
        /// Builds a fresh status from the stored commutative expression and carries over the free
        /// value, so a division remainder survives. CompareStatusBasedOnExpression checks
        /// HasCommutative before calling this.
        /// </summary>
        public GroupingMachineSandboxStatus GetCommutative()
        {
            return new GroupingMachineSandboxStatus(commutativeExpression, freeEntitiesTotalValue);
        }

        /// <summary>
        /// The operator checks run in this order, so a string containing '*' is treated as
        /// multiplication even if it also contains '+' or ':'.
        /// </summary>
        private void MachineStatusFromExpression(string expression)
        {
            if (expression.Contains("*"))
            {
                DecodeStringMultiplication(expression);
            }
            else if (expression.Contains(":") || expression.Contains("/"))
            {
                DecodeStringDivision(expression);
            }
            else if (expression.Contains("+"))
            {
                commutativeExpression = null;
                SetStatusFromAddition(expression);
            }
            else
            {
                // With no operator, the whole string must parse as an integer; for example, "5"
                // appends one machine with a single platform of 5. Any parse failure is rethrown
                // as an ArgumentException that carries the expression.
                try
                {
                    commutativeExpression = null;
                    int entityValue = int.Parse(expression);
                    MachineValues machineValues = new MachineValues();
                    machineValues.platformValues.Add(entityValue);
                    machines.Add(machineValues);
                }
                catch (Exception)
                {
                    throw new ArgumentException("unexpected expression:" + expression);
                }
            }
        }

        // creates a status from a string containing a number of strings separated by '+'
        // the parts are added to the first platform
        // this is used for creating an expected status for maches that have only one platform with more content on it
        private void SetStatusFromAddition(string equationString)
        {
            string[] wholes = equationString.Split('+');
            // Replaces the list rather than appending to it. Every term must parse as an integer,
            // so "2+5" yields one machine with platforms of 2 and 5.
            machines = new List<MachineValues>();
            MachineValues machine = new MachineValues();
            foreach (string wholeString in wholes)
            {
                machine.platformValues.Add(int.Parse(wholeString));
            }
            machines.Add(machine);
        }

        /// <summary>
        /// The factors come back as floats and are rounded. For factors 3 and 4, the status becomes
        /// one machine with four platforms of 3 ("3+3+3+3"), and the commutative form is the
        /// swapped product "4*3".
        /// </summary>
        private void DecodeStringMultiplication(string equation)
        {
            float factorValue1 = 0f;
            float factorValue2 = 0f;
            EquationQuizUtility.DecodeStringMultiplication(equation, false, ref factorValue1, ref factorValue2);
            int intFactor1 = Mathf.RoundToInt(factorValue1);
            int intFactor2 = Mathf.RoundToInt(factorValue2);
            commutativeExpression = intFactor2 + "*" + intFactor1;
            SetStatusFromAddition(ConvertMultiplicationToAddition(intFactor1, intFactor2));
        }

        /// <summary>
        /// Colons are converted to slashes before the shared decoder runs. For factors 14 and 4,
        /// the remainder 14 % 4 = 2 becomes the free value and platformCount = 3. The status
        /// becomes "3+3+3+3" (four platforms of 3), and the commutative form is "4+4+4" (three
        /// platforms of 4).
        /// </summary>
        private void DecodeStringDivision(string equation)
        {
            equation = equation.Replace(':', '/');

            float defaultValue1 = 0f;
            float defaultValue2 = 0f;
            EquationQuizUtility.DecodeStringDivision(equation, false, ref defaultValue1, ref defaultValue2);
            int intFactor1 = Mathf.RoundToInt(defaultValue1);
            int intFactor2 = Mathf.RoundToInt(defaultValue2);

            freeEntities = 1;
            freeEntitiesTotalValue = intFactor1 % intFactor2;
            int platformCount = intFactor1 / intFactor2;

            commutativeExpression = ConvertMultiplicationToAddition(intFactor2, platformCount);
            SetStatusFromAddition(ConvertMultiplicationToAddition(platformCount, intFactor2));
        }

        /// <summary>
        /// Repeats platformValue platformsCount times, joined by '+'. For example, (3, 4) gives
        /// "3+3+3+3", and a count of zero or less gives an empty string.
        /// </summary>
        private string ConvertMultiplicationToAddition(int platformValue, int platformsCount)
        {
            StringBuilder platformValuesString = new StringBuilder();
            for (int i = 0; i < platformsCount; i++)
            {
                platformValuesString.Append(platformValue);
                if (i != platformsCount - 1)
                {
                    platformValuesString.Append("+");
                }
            }
            return platformValuesString.ToString();
        }

        /// <summary>
        /// Each machine is wrapped in brackets, a positive free value follows a '|', and any
        /// commutative form is appended. A total-only status prints only "total:" and its number.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (statusType == StatusTypeEnum.ComparePlatformsAndEntities)
            {
                foreach (MachineValues machine in machines)
                {
                    sb.Append("[");
                    sb.Append(machine.ToString());
                    sb.Append("]");
                }
                if (freeEntitiesTotalValue > 0)
                {
                    sb.Append("|" + freeEntitiesTotalValue.ToString());
                }
				if (commutativeExpression != null) {
					sb.Append("  commutative:" + commutativeExpression);
				}
            }
            else
            {
                sb.Append("total:");
                sb.Append(totalEntities);
            }
            return sb.ToString();
        }

        public bool ContainsMachine(MachineValues otherMachine)
        {
            foreach (MachineValues machine in machines)
            {
                if (otherMachine.Equals(machine))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Free entities count by value, not by number; for example, platforms 3, 3, 3, 3 with a
        /// free value of 2 give 14.
        /// </summary>
        public int CalculateSceneTotal()
        {
            if (statusType == StatusTypeEnum.CompareTotals)
            {
                return this.totalEntities;
            }
            else
            {
                int result = 0;
                foreach (MachineValues machine in machines)
                {
                    foreach (int platformValue in machine.platformValues)
                    {
                        result += platformValue;
                    }
                }
                return result + freeEntitiesTotalValue;
            }
        }

        /// <summary>
        /// The mode is taken from this instance only, so a.Equals(b) can differ from b.Equals(a)
        /// when just one of them is total-only.
        /// </summary>
        public bool Equals(GroupingMachineSandboxStatus other)
        {
            if (statusType == StatusTypeEnum.CompareTotals)
            {
                return this.totalEntities == other.CalculateSceneTotal();
            }
            else
            {
                return CompareStatusBasedOnExpression(other);
            }
        }

        /// <summary>
        /// Tries the other status as it stands, then the other status's commutative form. This
        /// status's own commutative form is never tried.
        /// </summary>
        private bool CompareStatusBasedOnExpression(GroupingMachineSandboxStatus other)
        {
            if (CompareFreeEntitiesAndPlatformContent(other))
            {
                return true;
            }
            else if (other.HasCommutative)
            {
                if (CompareFreeEntitiesAndPlatformContent(other.GetCommutative()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only the free value is compared, not the free entity count. If the machine counts
        /// differ, one side must have exactly one machine, and that machine must appear anywhere in
        /// the other side; for example, 3 machines against 1 can match, but 2 against 3 never does.
        /// With equal counts, machines are compared pairwise by index, so order matters.
        /// </summary>
        private bool CompareFreeEntitiesAndPlatformContent(GroupingMachineSandboxStatus other)
        {
            int machineCount = Machines.Count();
            int otherMachineCount = other.Machines.Count();

            if (this.freeEntitiesTotalValue != other.freeEntitiesTotalValue)
            {
                Debug.Log("GroupingMachineSandboxStatus.Equal free units different");
                return false;
            }
            if (machineCount != otherMachineCount)
            {
                if (machineCount != 1 && otherMachineCount != 1)
                {
                    return false;
                }
                else
                {
                    if (otherMachineCount == 1)
                    {
                        return ContainsMachine(other.Machines[0]);
                    }
                    else
                    {
                        return other.ContainsMachine(Machines[0]);
                    }
                }
            }
            for (int machineIdx = 0; machineIdx < machineCount; machineIdx++)
            {
                if (!Machines[machineIdx].Equals(other.Machines[machineIdx]))
                {
                    return false;
                }
            }

            return true;
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
        }

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
        }

        public int CompareTo(GroupingMachineSandboxStatus other)
        {
            return 0;
        }
	}
}
