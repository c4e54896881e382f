/*
 * Implemented by objects that a missile's collision tells to Explode.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Zennelia
{
    public interface IExplode
    {
        void Explode();
    }
}
