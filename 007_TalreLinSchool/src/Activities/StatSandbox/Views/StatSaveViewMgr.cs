/*
 * Keeps the children of the snapshots parent in step with the view model, since every Changed
 * event reruns Refresh. Items are found by position, so a child's sibling index is its snapshot's
 * index. That is why the AddNew child must stay last, and why bin mode walks every child except
 * the last.
 */
using TalreLin.School.Activities.StatSandbox.ViewModels;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Activities.StatSandbox.Views
{
    /// <summary>
    /// The list of saved snapshots: one item per snapshot (its Label the snapshot's number), in order, then the AddNew
    /// button, which adds one. Choosing an item makes its snapshot the current one and raises the chosen event. In bin
    /// mode a snapshot held down is deleted.
    /// </summary>
    public class StatSaveViewMgr : MonoBehaviour
    {
        [Inject] IInstantiator instantiator;
        [SerializeField] StatViewModel m_ViewModel;
        [SerializeField] RectTransform m_SnapshotsParent;
        [SerializeField] GameObject m_SnapshotPrefab;
        [SerializeField] UnityEvent m_EvtSnapshotChosen = new UnityEvent();

        void Awake()
        {
            m_ViewModel.Changed += Refresh;
            m_SnapshotsParent.Find("AddNew").GetComponent<Button>().onClick.AddListener(m_ViewModel.AddSnapshot);
        }

        void OnDestroy()
        {
            m_ViewModel.Changed -= Refresh;
        }

        public void Refresh()
        {
            Transform addNew = m_SnapshotsParent.Find("AddNew");
            // Removes items from the end, leaving AddNew out of the count. E.g. 4 children and 2
            // snapshots: one item goes, leaving 3.
            while (m_SnapshotsParent.childCount - 1 > m_ViewModel.SnapshotCount)
            {
                Transform last = m_SnapshotsParent.GetChild(m_SnapshotsParent.childCount - 2);
                // Unparented first because Destroy only takes effect at the end of the frame;
                // without it childCount would not drop and the loop would not end.
                last.SetParent(null);
                Destroy(last.gameObject);
            }
            while (m_SnapshotsParent.childCount - 1 < m_ViewModel.SnapshotCount)
            {
                // The new item lands after AddNew; SetAsLastSibling below moves AddNew back to the
                // end.
                Transform item = instantiator.InstantiatePrefab(m_SnapshotPrefab, m_SnapshotsParent).transform;
                item.gameObject.SetActive(true);
                item.GetComponent<Button>().onClick.AddListener(() =>
                {
                    // The index is read at click time, so it stays right after earlier items are
                    // removed.
                    m_ViewModel.SelectSnapshot(item.GetSiblingIndex());
                    m_EvtSnapshotChosen.Invoke();
                });
            }
            addNew.SetAsLastSibling();
            for (int i = 0; i < m_ViewModel.SnapshotCount; i++)
            {
                // Labels count from 1, so child 0 shows "1".
                m_SnapshotsParent.GetChild(i).Find("Label").GetComponent<Text>().text = (i + 1).ToString();
            }
        }

        public void SetBinMode(bool on)
        {
            // An inactive panel keeps its items' callbacks as they are.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            for (int i = 0; i < m_SnapshotsParent.childCount - 1; i++)
            {
                StatBinnable binnable = m_SnapshotsParent.GetChild(i).GetComponent<StatBinnable>();
                if (on)
                {
                    binnable.Callback = m_ViewModel.DeleteSnapshot;
                }
                else
                {
                    binnable.Clean();
                }
            }
        }
    }
}
