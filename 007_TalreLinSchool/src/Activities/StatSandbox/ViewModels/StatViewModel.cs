/*
 * Each edit calls the save manager first, then Save, then raises Changed. Categories is rebuilt
 * from the save manager's current snapshot on every read, so it reflects the latest edit. Start
 * calls Load before its first Changed, so views first draw the loaded state.
 */
using System;
using System.Collections.Generic;
using TalreLin.School.Activities.StatSandbox.ObjectData;
using TalreLin.School.Activities.StatSandbox.Storage;
using UnityEngine;

namespace TalreLin.School.Activities.StatSandbox.ViewModels
{
    /// <summary>
    /// Joins the charts and the snapshot list to the saved state: each edit goes to the save manager, is saved, and
    /// tells the views to redraw. A category takes the next colour of the looks' palette, so there are at most as many
    /// categories as colours; there is always at least one snapshot.
    /// </summary>
    public class StatViewModel : MonoBehaviour
    {
        [SerializeField] StatSaveMgr m_SaveMgr;
        [SerializeField] StatLooks m_Looks;

        public event Action Changed;

        public int SnapshotCount => m_SaveMgr.SnapshotCount;

        public List<StatCategory> Categories
        {
            get
            {
                // A new list is built on each get from the current snapshot's slots.
                var categories = new List<StatCategory>();
                for (int i = 0; i < m_SaveMgr.CurrentSnapshotSlotCount; i++)
                {
                    int data = m_SaveMgr.GetData(i);
                    StatLabel label = m_SaveMgr.GetLabel(i);
                    // Share is data over MaxData, e.g. 3 of a largest 6 gives 0.5; when MaxData is
                    // 0, Share is 0 rather than a division by zero.
                    categories.Add(new StatCategory
                    {
                        Label = label,
                        Data = data,
                        Percent = m_SaveMgr.GetPercentOf(i),
                        Share = m_SaveMgr.MaxData == 0 ? 0 : data / (float)m_SaveMgr.MaxData,
                        Color = m_Looks.GetLabelColor(label.idxColor)
                    });
                }
                return categories;
            }
        }

        void Start()
        {
            m_SaveMgr.Load();
            if (m_SaveMgr.SnapshotCount == 0)
            {
                // An empty save gets snapshot 0, so there is a current snapshot to edit.
                m_SaveMgr.AddSnapshot(0);
            }
            Changed?.Invoke();
        }

        public void AddCategory()
        {
            int count = m_SaveMgr.CurrentSnapshotSlotCount;
            // The new slot's colour index is the slot count, e.g. three categories give index 3;
            // nothing is added once the count reaches the palette size.
            if (count >= m_Looks.Count)
            {
                return;
            }
            m_SaveMgr.AddSlot(new StatLabel { idxColor = count });
            SaveAndShow();
        }

        public void RemoveCategory(int idx)
        {
            m_SaveMgr.RemoveSlotAt(idx);
            // Renumbering after removal keeps the indices in step with AddCategory, which takes
            // the slot count as the next index.
            m_SaveMgr.RenumberColors();
            SaveAndShow();
        }

        public void Increment(int idx)
        {
            m_SaveMgr.IncrementSlot(idx, 1);
            SaveAndShow();
        }

        public void Decrement(int idx)
        {
            m_SaveMgr.DecrementSlot(idx, 1);
            SaveAndShow();
        }

        public void AddSnapshot()
        {
            // Passing SnapshotCount appends the snapshot after the existing ones.
            m_SaveMgr.AddSnapshot(m_SaveMgr.SnapshotCount);
            SaveAndShow();
        }

        public void SelectSnapshot(int idx)
        {
            m_SaveMgr.SetCurrentSnapshot(idx);
            SaveAndShow();
        }

        public void DeleteSnapshot(int idx)
        {
            m_SaveMgr.DeleteSave(idx);
            // Deleting the last snapshot recreates snapshot 0.
            if (m_SaveMgr.SnapshotCount == 0)
            {
                m_SaveMgr.AddSnapshot(0);
            }
            SaveAndShow();
        }

        private void SaveAndShow()
        {
            m_SaveMgr.Save();
            Changed?.Invoke();
        }
    }
}
