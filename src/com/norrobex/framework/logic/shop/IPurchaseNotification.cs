/*
 * Callback receiving an updated paid point value from shop logic.
 */
using UnityEngine;

namespace com.norrobex.framework.logic.shop {
public interface IPurchaseNotification
{
	void updatePaidPoint(int paidPoint);
}
}
