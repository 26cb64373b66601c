namespace SearchTargets
{
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Стратегии поиска, основанная на тэгах объектов.
    /// </summary>
    [AddComponentMenu("Torvalio/SearchObjects/Tag")]
    public class SearchByTag : SearchBase
    {

        /// <summary>
        /// Тэги по которым осуществлять поиск объектов.
        /// </summary>
        [SerializeField]
        private TypeTags[] tags;

        protected override TargetInfo[] FindTargets()
        {
            // Each enum name is passed as the Unity tag string, so the enum names must match tags
            // defined in the project.
            var gameObjects = tags.SelectMany(a => GameObject.FindGameObjectsWithTag(a.ToString())).ToArray();

            return SelectTargetInfoFromGameObject(gameObjects);
        }
    }


}
