namespace Renet
{
	/// <summary>
	/// Bu class ile paketlerin farklı Id lerle gelmesi
	/// sağlanır ve id lerin thred kilitli olarak alınması
	/// sağlanır.
	/// </summary>
	public class IDislem
	{
		private object IdKilit = new object();
		private int id_sira = 0;

		/// <summary>
		/// Bu metot ile sıradaki Id alınır.
		/// </summary>
		/// <returns></returns>
		public int Al()
		{
			lock (IdKilit) {
				// Post-increment hands out the current value, so the first id is 0. The lock keeps
				// two threads from getting the same id.
				return id_sira++;
			}
		}

		/// <summary>
		/// Bu metot id değeri sıfırlar
		/// </summary>
		public void Sifirla()
		{
			lock (IdKilit)
				id_sira = 0;
		}
	}
}
