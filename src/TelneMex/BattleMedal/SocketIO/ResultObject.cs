namespace TelneMex.BattleMedal.SocketIO {
    //With Data Object Structure
    public class ResultObject<T> {
        /// <summary>
        /// code carries the status. data holds the typed payload and stays default(T) when none is
        /// set.
        /// </summary>
        public int code { get; set; }
        public T data { get; set; }
    }



    //Without Data Object Structure
    public class SimpleResultObject {
        public int code { get; set; }
    }
}
