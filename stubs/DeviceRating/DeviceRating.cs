// Stand-in for eageramoeba.DeviceRating.DeviceRating (Device Rating asset): scores this machine from its
// processor count and memory (two points a core plus one a GB).
using UnityEngine;

namespace eageramoeba.DeviceRating
{
    public class DeviceRating : MonoBehaviour
    {
        public int totalScore;

        public void DetectScore()
        {
            long memoryGb = System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 30;
            totalScore = System.Environment.ProcessorCount * 2 + (int)memoryGb;
        }
    }
}
