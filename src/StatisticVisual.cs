/*
 * The statistics page: its labels show the counters while it is the active page.
 */
using UnityEngine;

public class StatisticVisual : MonoBehaviour
{
    public bool Active;
}
