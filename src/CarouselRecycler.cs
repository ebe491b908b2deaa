// Marks the daily treasure carousel, which the treasure manager keeps a reference to.
using UnityEngine;

public class CarouselRecycler : MonoBehaviour
{
}
