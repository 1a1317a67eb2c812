/// <summary>
/// 課金確認の結果データ
/// </summary>
public class PaymentData {
    public TUser[] t_user;
    public PaymentStatus[] payment_status;
}

/// <summary>
/// 課金状態
/// </summary>
public class PaymentStatus {
    public string propaty_code;
    public string product_identity;
}
