using UnityEngine;

/// <summary>
/// The purchase screens' holder: it loads the purchase settings (the monthly limits), keeps the
/// payment controller and the age the player chose, and carries the "Purchase" message table the
/// purchase screens read. LLState_Purchase shows its screens over it.
/// </summary>
public class Purchase : LocationDefault<Purchase>
{
	object _collection;
	protected override ILoadStreamUserCollection<Purchase> getLSUserCollectionClass()
	{
		if (_collection == null)
		{
			_collection = new LSUser_Purchase<Purchase> { gameObject = gameObject };
		}
		return _collection as ILoadStreamUserCollection<Purchase>;
	}

	public override void AutoComponentPreAction()
	{
		base.AutoComponentPreAction();
		gameObject.AddComponent<PaymentControll>();
	}

	/// <summary>The age chosen on the age check; the monthly limit and the receipt check follow it.</summary>
	public void SetAge(PaymentControll.SelectAge age)
	{
		GetComponent<PaymentControll>().age = age;
	}
}
