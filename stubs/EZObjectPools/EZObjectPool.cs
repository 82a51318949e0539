// Stand-in for the EZ Object Pools asset's EZObjectPool: a named pool (only its name is read).
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        public string PoolName;
    }
}
