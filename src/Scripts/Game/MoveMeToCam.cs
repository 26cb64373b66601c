using UnityEngine;

public class MoveMeToCam : MonoBehaviour
{
    [SerializeField, Tooltip("Обьект к камере - если выбрано обьект будет перемещен к текущей камере сцены и повернут как камера")]
    private bool avtoMoveToCam;

    /// <summary>
    /// Returns the root of the main camera's hierarchy, not the camera itself, so the pose copied
    /// below is the root's. Camera.main must exist when this is read.
    /// </summary>
    private GameObject cameraOfScene {
        get {
            Transform root = Camera.main.transform.root;
            return root.gameObject;
        }
    }

    protected virtual void Awake() {
        TryMoveMeToCamOfScene();
    }

    private void TryMoveMeToCamOfScene() {                          // проверка флагов и вызов действия для перемещения обьекта к сцене текущей и параллельно к камере
        if (avtoMoveToCam) {
            MoveMeToCamOfScene();
        }
    }
    protected void MoveMeToCamOfScene() {                           // перемещаем объект в новую сцену - сцена определяется по текущей главной камере
        // Position and rotation are copied once. The object does not follow the camera afterwards.
        transform.position = cameraOfScene.transform.position;
        transform.rotation = cameraOfScene.transform.rotation;
    }
}
