using TalreLin.Entities;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.CountingJump_MiniGame.Entities
{
    /// <summary>
    /// A numbered platform: players land on its pivot; it explodes once something enters its trigger, and is destroyed
    /// once it has dropped below the camera's view with no player on it.
    /// </summary>
    public class Platform : EntityProperty
    {
        public int number;
        public bool busy;
        public bool flag;
        public Transform Pivot;

        [SerializeField] private TextMesh numberText;

        public bool TriggerEnter { get; private set; }

        public bool Exploded { get; private set; }

        private void Start()
        {
            numberText.text = number.ToString();
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            TriggerEnter = true;
        }

        public void Explode()
        {
            Exploded = true;
            gameObject.SetActive(false);
        }

        public bool IsVisible()
        {
            Camera camera = Camera.main;
            float halfHeight = camera.orthographicSize;
            float y = transform.position.y;
            return y >= camera.transform.position.y - halfHeight && y <= camera.transform.position.y + halfHeight;
        }

        public bool CanBeDestroyed()
        {
            return !busy && (Exploded || transform.position.y < Camera.main.transform.position.y - Camera.main.orthographicSize - 1f);
        }

        public class Factory : PlaceholderFactory<Platform> { }
    }
}
