/*
 * Joins a base search strategy with carts taken from the cart registry. The inner strategy's
 * filtered result decides which carts are offered, and its objects are kept only while the
 * inventory has empty slots. The joined list is ordered by distance from this object.
 */
namespace SearchTargets
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Стратегия поиска, основанная на комбинации всех остальных.
    /// </summary>
    [AddComponentMenu("Torvalio/SearchObjects/GnomeWithCart")]
    public class SearchUneversal : SearchBase
    {
        /// <summary>
        /// Инвентарь гнома.
        /// </summary>
        [SerializeField] Character3DInventory gnomeInventory;

        /// <summary>
        /// Базовая стратегия поиска.
        /// </summary>
        [SerializeField] SearchBase strategySearchTargets;

        protected override TargetInfo[] FindTargets()
        {
            var objects = strategySearchTargets.Find();

            GameObject[] Carts;
            // Empty inventory: carts holding items when nothing was found, otherwise ready carts;
            // a non-empty inventory looks for carts that are not full.
            if (gnomeInventory.isEnventoryEmpty)
            {
                if(objects == null || (objects != null && objects.Length == 0)) Carts = RegistrCarts.GetAllCartsContainsItems();
                else Carts = RegistrCarts.GetAllReadyCarts();
                 
            }
            else Carts = RegistrCarts.GetAllCartsNotFull();


            TargetInfo[] CartsTgInfo = new TargetInfo[0];
            if (Carts != null) CartsTgInfo = Carts.Select(a => new TargetInfo(a, 1)).ToArray();


          

            //----

            List<TargetInfo> listTargets = new List<TargetInfo>();

            if (CartsTgInfo != null && CartsTgInfo.Length > 0) listTargets.AddRange(CartsTgInfo);
            if (objects != null && gnomeInventory.isHasEmptySlots) listTargets.AddRange(objects);

            // Measured from this transform rather than the pivot; Find may re-sort the result
            // afterwards by its own sort settings.
            return listTargets.OrderBy(a => Vector3.Distance(a.target.transform.position, transform.position)).ToArray();
        }
    }


}
