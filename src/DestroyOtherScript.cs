using UnityEngine;

public class DestroyOtherScript : MonoBehaviour {
    
    // This function is called when another object enters the trigger collider attached to this object (must have isTrigger enabled).
    void OnTriggerEnter (Collider other) {
        // Destroys only the Collider component; the other GameObject itself remains.
        Destroy(other);
    }
} 
