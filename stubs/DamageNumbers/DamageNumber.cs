// Stand-in for DamageNumbersPro: spawning clones the prefab at a position and keeps what it shows.
using System.Collections.Generic;
using UnityEngine;

namespace DamageNumbersPro
{
    public class DamageNumber : MonoBehaviour
    {
        // Every spawned number, oldest first, for tests; the UI reset clears it.
        public static readonly List<DamageNumber> Spawned = new List<DamageNumber>();

        public float lifetime = 2f;
        public float number;
        public string leftText = "";

        public DamageNumber Spawn(Vector3 newPosition, float newNumber)
        {
            var d = Spawn(newPosition);
            d.number = newNumber;
            return d;
        }

        public DamageNumber Spawn(Vector3 newPosition, string newLeftText)
        {
            var d = Spawn(newPosition);
            d.leftText = newLeftText;
            return d;
        }

        // The clone fades out after its lifetime.
        public DamageNumber Spawn(Vector3 newPosition)
        {
            var d = Instantiate(this, newPosition, Quaternion.identity);
            Spawned.Add(d);
            Destroy(d.gameObject, lifetime);
            return d;
        }
    }
}
