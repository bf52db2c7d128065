namespace GSP {
    /// <summary>
    /// Zero is success and every failure is negative. Ranges group the causes: -1 to -5 request and
    /// transport, -99 server error, -101 to -106 setup, authentication and lookup, -201 to -205
    /// coupon redemption.
    /// </summary>
    public enum GSPResultCode : int {
        /// <summary>성공.</summary>
        GSP_RESULT_SUCCESS                          =  0,
        /// <summary>유효하지 않은 매개변수.</summary>
        GSP_RESULT_INVALID_ARGUMENT                 = -1,
        /// <summary>서버에 연결할 수 없음.</summary>
        GSP_RESULT_CONNECTION_FAILED                = -2,
        /// <summary>네트워크 타임아웃.</summary>
        GSP_RESULT_TIMEOUT                          = -3,
        /// <summary>올바르지 않은 서버 응답.</summary>
        GSP_RESULT_INVALID_SERVER_RESPONSE          = -4,
        /// <summary>파싱실패.</summary>
        GSP_RESULT_PARSING_FAILED                   = -5,
        /// <summary>서버 에러.</summary>
        GSP_RESULT_INTERNAL_ERROR                   = -99,
        /// <summary>GSP를 init 해주지 않았음.</summary>
        GSP_RESULT_NOT_INITIALIZED                  = -101,
        /// <summary>EULA checkin이 되어있지 않음.</summary>
        GSP_RESULT_NOT_CHECKED_IN                   = -102,
        /// <summary>앱키 인증실패.</summary>
        GSP_RESULT_AUTH_FAILURE                     = -103,
        /// <summary>유저/치트시트등 키에 해당하는 DB정보가 없음.</summary>
        GSP_RESULT_NOT_FOUND                        = -104,
        /// <summary>서버 엔드포인트가 이 요청을 거절함.</summary>
        GSP_RESULT_SERVER_REFUSED                   = -105,
        /// <summary>사용자가 없음.</summary>
        GSP_RESULT_INVALID_UID                      = -106,
        /// <summary>보상 코드가 이미 사용됨.</summary>
        GSP_RESULT_COUPON_ALREADY_USED              = -201,
        /// <summary>보상 코드 매진.</summary>
        GSP_RESULT_COUPON_RUN_OUT                   = -202,
        /// <summary>보상 코드 유효기간 만료.</summary>
        GSP_RESULT_COUPON_EXPIRED                   = -203,
        /// <summary>보상 코드의 유저 당 수령회수 초과.</summary>
        GSP_RESULT_COUPON_EXCEEDED_PER_PLAYER       = -204,
        /// <summary>보상 코드 사용권한 없음.</summary>
        GSP_RESULT_COUPON_DEDICATED                 = -205,
    }
}
